/*
 * QuestionSetUiService implements each member by forwarding it to IQuestionSetRestService. Paged
 * reads take a PagedRequestModel and answer with a PagedModel of rows.
 */
using Comet.Model.Models.Paging;
using Comet.Model.Models.QuestionSet;
using Comet.Shared.Abstractions;

namespace Comet.UiServices.Interface;

/// <summary>
/// Question sets for the admin list and the set editor.
/// </summary>
public interface IQuestionSetUiSerivce : IUiService
{
    Task<QuestionSetModel> GetQuestionSet(Guid questionSetId);

    /// <summary>
    /// One call serves both create and update; the model returned is the one the rest service sends
    /// back.
    /// </summary>
    Task<QuestionSetModel> UpsertQuestionSet(QuestionSetModel questionSet);

    Task UpdateStatus(Guid questionSetId, bool status);

    Task Delete(Guid questionSetId);

    Task<PagedModel<QuestionSetRowModel>> GetPagedQuestionSets(PagedRequestModel request);

    Task<List<QuestionSetRowModel>> GetQuestionSetFieldList(FieldRequestModel request);
}
