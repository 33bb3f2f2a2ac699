/*
 * Forwards root cause create, read, update and delete calls to the root cause REST service. It
 * caches the categorised root causes for one comet factor in a single-value replay subject. The
 * comet factor list is passed through from the comet factor UI service.
 */
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.Model.Models.InvestigationRootCause;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services;

public class RootCauseUiService: IRootCauseUiService, IUiService
{
    private readonly IInvestigationRootCauseRestService investigationRootCauseRestService;
    private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;

    private readonly ReplaySubject<List<InvestigationRootCauseModel>> investigationRootCausesSubject = new(1);

    public IObservable<List<InvestigationRootCauseModel>> InvestigationRootCauses =>
        investigationRootCausesSubject.AsObservable();
    
    /// <summary>
    /// Keeps only the most recently loaded result, so a subscriber sees the grouping for the last
    /// factor loaded, not one per factor.
    /// </summary>
    private readonly ReplaySubject<List<List<InvestigationRootCauseCategoryDisplayModel>>> categorisedRootCauses = new(1);
    public IObservable<List<List<InvestigationRootCauseCategoryDisplayModel>>> CategorisedRootCauses =>
        categorisedRootCauses.AsObservable();
    
    public IObservable<List<InvestigationCometFactorNavModel>> CometFactors =>
        investigationCometFactorUiService.CurrentCometFactors;

    public RootCauseUiService(IInvestigationRootCauseRestService rootCauseRestService,
        IInvestigationCometFactorUiService investigationCometFactorUiService)
    {
        investigationRootCauseRestService = rootCauseRestService;
        this.investigationCometFactorUiService = investigationCometFactorUiService;
    }

    public async Task<InvestigationRootCauseModel> CreateRootCauseAsync(
        InvestigationRootCauseCreateModel rootCauseCreateModel)
    {
        // Returns the model the REST call produces for the posted create model; nothing cached
        // here is updated.
        return await investigationRootCauseRestService.PostInvestigationRootMap(rootCauseCreateModel);
    }

    public async Task DeleteByRootCauseAsync(Guid cometFactorId, Guid rootMapId)
    {
        // Removes the single root cause identified by the factor and root map pair.
        await investigationRootCauseRestService.DeleteByRootCause(cometFactorId, rootMapId);
    }

    public Task<InvestigationRootCauseModel> GetRootCauseAsync(Guid cometFactorId, Guid rootMapId)
    {
        return investigationRootCauseRestService.GetInvestigationRootMap(cometFactorId, rootMapId);
    }

    public async Task<InvestigationRootCauseModel> UpdateRootCauseAsync(InvestigationRootCauseModel model)
    {
        // The model's own InvestigationRootCauseId is used as the target id, so it must be set
        // before calling.
        return await investigationRootCauseRestService.PutAsync(model.InvestigationRootCauseId, model);
    }

    /// <summary>
    /// Each call replaces the cached grouping, so after switching factor, subscribers receive only
    /// the new factor's root causes.
    /// </summary>
    public async Task LoadCategorisedRootCauses(Guid cometFactorId)
    {
        var rootCauses = await investigationRootCauseRestService.GetCategorisedRootCauses(cometFactorId);
        categorisedRootCauses.OnNext(rootCauses);
    }
    
    /// <summary>
    /// Neither delete by category nor by sub-category reloads CategorisedRootCauses; callers need
    /// LoadCategorisedRootCauses to see the result.
    /// </summary>
    public async Task DeleteRootCausesAndActionsByCategory(string category, Guid cometFactorId)
    {
        await investigationRootCauseRestService.DeleteRootCausesAndActionsByCategory(category, cometFactorId);
    }

    public async Task DeleteRootCausesAndActionsBySubCategory(string category, Guid cometFactorId)
    {
        await investigationRootCauseRestService.DeleteRootCausesAndActionsBySubCategory(category, cometFactorId);
    }
}
