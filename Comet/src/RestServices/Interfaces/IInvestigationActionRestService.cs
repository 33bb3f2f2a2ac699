/*
 * Declares investigation action calls. They cover create, read, update and delete, dashboard rows
 * as a filtered list or as pages, and lookups by investigation or by root cause. There is also a
 * tracker view that returns ActionModel, and a lookup list that needs both an investigation id and
 * a root cause id.
 */
using Comet.Model.Models.Action;
using Comet.Model.Action;
using Comet.Model.InvestigationAction;
using Comet.Model.Models.Paging;
using Comet.Services.Interfaces;

namespace Comet.RestServices.Interfaces;

public interface IInvestigationActionRestService
{
	Task<InvestigationActionModel> GetAsync(Guid id);
	Task<InvestigationActionModel> PostAsync(InvestigationActionUpdateModel model);
	/// <summary>
	/// An overload of PostAsync that takes a link model; the compiler picks between the two by the
	/// argument's type.
	/// </summary>
	Task<InvestigationActionModel> PostAsync(InvestigationActionLinkModel model);
	Task<InvestigationActionModel> PutAsync(Guid id, InvestigationActionUpdateModel model);
	Task DeleteAsync(Guid id);
	/// <summary>
	/// Unlike DeleteAsync, removing an action from a root cause returns a bool.
	/// </summary>
	Task<bool> DeleteFromRootCauseAsync(Guid investigationActionId);
	Task<List<ActionTableRowModel>> GetFilteredActionsForDashboardAsync(FieldRequestModel request);
	Task<PagedModel<ActionTableRowModel>> GetForDashboardPagedAsync(PagedRequestModel request);
	Task<List<InvestigationActionModel>> GetByInvestigation(Guid id);
	Task<List<InvestigationActionModel>> GetByRootCauseId(Guid rootCauseId);
	Task<List<ActionModel>> GetByInvestigationForTracker(Guid id);
	Task<List<ActionLookupModel>> GetActionLookupForRootCause(Guid investigationId, Guid rootCauseId);
}
