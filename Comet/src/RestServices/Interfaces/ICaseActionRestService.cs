/*
 * Declares case action calls: create, list by tracker id, and two dashboard reads. One returns a
 * single page for a paged request, and the other returns a filtered list for a field request.
 */
using Comet.Model.Action;
using Comet.Model.Models.CaseAction;
using Comet.Model.Models.Paging;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface ICaseActionRestService : ITransientService
{
   Task<CaseActionModel> PostAsync(CaseActionUpdateModel model);
   Task<List<ActionModel>> GetByCaseActionTrackerId(Guid id);
   Task<PagedModel<ActionTableRowModel>> GetPagedCaseActionsForDashboardAsync(PagedRequestModel request);
   Task<List<ActionTableRowModel>> GetFilteredCaseActionsDashboardAsync(FieldRequestModel request);
}
