/*
 * Asynchronous contract for investigation tasks: create, update, delete, complete, list by
 * investigation, and two dashboard queries.
 */
using Comet.Model.InvestigationTask;
using Comet.Model.Models.Paging;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationTaskRestService : ITransientService
    {
        /// <summary>
        /// Creation takes the update model but returns the full task model.
        /// </summary>
        Task<InvestigationTaskModel> PostAsync(InvestigationTaskUpdateModel model);
        Task<InvestigationTaskModel> PutAsync(Guid id, InvestigationTaskModel model);
        Task DeleteAsync(Guid id);
        Task<InvestigationTaskModel> CompleteAsync(Guid id, InvestigationTaskModel model);
        Task<List<InvestigationTaskModel>> GetAllByInvestigationIdAsync(Guid id);
        /// <summary>
        /// A PagedRequestModel yields one page wrapped in PagedModel, while
        /// GetFieldsForDashboardAsync takes a FieldRequestModel and yields a flat row list.
        /// </summary>
        Task<PagedModel<InvestigationTaskTableRowModel>> GetForDashboardAsync(PagedRequestModel request);
        Task<List<InvestigationTaskTableRowModel>> GetFieldsForDashboardAsync(FieldRequestModel request);
    }
}
