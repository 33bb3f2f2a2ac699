/*
 * Declares root cause operations for a comet factor: create, read, update and delete, deletion of
 * root causes and their actions by category or subcategory, and loads exposed as observable lists
 * of root causes, categorised root causes and comet factors.
 */
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.Model.Models.InvestigationRootCause;

namespace Comet.UiServices.Interface;

public interface IRootCauseUiService
{
    Task<InvestigationRootCauseModel> CreateRootCauseAsync(InvestigationRootCauseCreateModel rootCauseCreateModel);
    /// <summary>
    /// A root cause is addressed by the pair of comet factor id and root map id, not by an id of
    /// its own.
    /// </summary>
    Task DeleteByRootCauseAsync(Guid cometFactorId, Guid rootMapId);
    Task<InvestigationRootCauseModel> GetRootCauseAsync(Guid cometFactorId, Guid rootMapId);
    Task<InvestigationRootCauseModel> UpdateRootCauseAsync(InvestigationRootCauseModel model);
    Task LoadCategorisedRootCauses(Guid cometFactorId);
    Task DeleteRootCausesAndActionsByCategory(string category, Guid cometFactorId);
    Task DeleteRootCausesAndActionsBySubCategory(string category, Guid cometFactorId);
    IObservable<List<InvestigationRootCauseModel>> InvestigationRootCauses { get; }
    IObservable<List<List<InvestigationRootCauseCategoryDisplayModel>>> CategorisedRootCauses { get; }
    IObservable<List<InvestigationCometFactorNavModel>> CometFactors { get; }
}
