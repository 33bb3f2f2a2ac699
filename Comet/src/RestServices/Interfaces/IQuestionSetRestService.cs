/*
 * Asynchronous contract for question sets: paged and field-list queries, fetch, delete, a status
 * switch, and a combined create-or-update.
 */
using Comet.Model.Models.Paging;
using Comet.Model.Models.QuestionSet;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IQuestionSetRestService : ITransientService
    {
        Task DeleteQuestionSet(Guid questionSetId);
        Task<PagedModel<QuestionSetRowModel>> GetPagedQuestionSets(PagedRequestModel request);
        Task<QuestionSetModel> GetQuestionSet(Guid questionSetId);
        Task<List<QuestionSetRowModel>> GetQuestionSetFieldList(FieldRequestModel request);
        /// <summary>
        /// The status is a plain bool, so only two states can be set.
        /// </summary>
        Task UpdateStatus(Guid questionSetId, bool status);
        /// <summary>
        /// One call serves both create and update and returns a QuestionSetModel.
        /// </summary>
        Task<QuestionSetModel> UpsertQuestionSet(QuestionSetModel questionSet);
    }
}
