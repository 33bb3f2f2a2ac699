/*
 * Holds an in-memory tree of comet factors for one investigation, with factors containing root
 * causes and root causes containing actions, fetched as navigation models. The tree is published
 * through two replay subjects: one carries every factor, the other only factors whose
 * ThirdPartyOptOutJustification is null. Each load records the investigation id and sets the
 * initialised flag, and both InitAsync and the fallback reloads depend on them. After an action or
 * root-cause edit, the service patches the cached tree in place when it can find the target and
 * republishes a new list holding the same factor objects. When the REST result is null or the
 * target is not found, it refetches the whole tree instead. Order changes always reload; factor
 * updates and opt-out toggles reload only when the call reports success.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Model.InvestigationAction;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Services.Interfaces;

namespace Comet.Services;

public class InvestigationCometFactorUiService : IInvestigationCometFactorUiService
{
    public InvestigationCometFactorUiService(
        IInvestigationCometFactorRestService cometFactorRestService,
        IInvestigationRootCauseRestService rootCauseRestService,
        IInvestigationActionRestService investigationActionRestService)
    {
        this.cometFactorRestService = cometFactorRestService;
        this.rootCauseRestService = rootCauseRestService;
        this.investigationActionRestService = investigationActionRestService;
    }

    public IObservable<List<InvestigationCometFactorNavModel>> CurrentCometFactors =>
        currentCometFactorsSubject.AsObservable();

    public IObservable<List<InvestigationCometFactorNavModel>> AllCometFactors =>
        allCometFactorsSubject.AsObservable();

    /// <summary>
    /// The increment string goes to the REST service unchanged. The whole tree is then reloaded to
    /// pick up the new ordering.
    /// </summary>
    public async Task ChangeOrder(Guid cometFactorId, string increment, Guid investigationId)
    {
        await cometFactorRestService.ChangeOrder(cometFactorId, increment);
        await LoadInvestigationCometFactors(investigationId);
    }

    public async Task<InvestigationCometFactorNavModel> GetSingleCometFactor(Guid cometFactorId)
    {
        return await cometFactorRestService.GetNavModelByIdAsync(cometFactorId);
    }

    /// <summary>
    /// Once any load has run, later calls do nothing, even when they pass a different investigation
    /// id.
    /// </summary>
    public async Task InitAsync(Guid investigationId)
    {
        if (isInitialised)
            //Only initialise service once
            return;

        await LoadInvestigationCometFactors(investigationId);
    }

    public async Task LoadInvestigationCometFactors(Guid investigationId)
    {
        // The flag is set before the await, so an InitAsync call made while this fetch is in
        // progress returns early.
        isInitialised = true;

        // This stored id is reused by every fallback reload in the patch methods.
        this.investigationId = investigationId;

        // Load navigation models only for faster loading.
        var cometFactors =
            await cometFactorRestService.GetNavModelsByInvestigationIdAsync(investigationId);

        OnCometFactorsUpdated(cometFactors);
    }

    public async Task<InvestigationCometFactorModel>
        UpdateCometFactor(InvestigationCometFactorNavModel cometFactor)
    {
        var updatedCometFactor =
            await cometFactorRestService.PutAsync(cometFactor.InvestigationCometFactorId, cometFactor);

        // A null result skips the reload and is passed back to the caller as null.
        if (updatedCometFactor != null) await LoadInvestigationCometFactors(cometFactor.InvestigationId);

        return updatedCometFactor;
    }

    public async Task UpdateRootCause(InvestigationRootCauseModel rootCause)
    {
        var updatedRootCause = await rootCauseRestService.PutAsync(rootCause.InvestigationRootCauseId, rootCause);

        // The root-cause result is merged into the cached tree rather than refetched, unless the
        // merge cannot find its target.
        await MergeUpdatedRootCause(updatedRootCause);
    }

    public async Task UpdateRootCauseAction(InvestigationActionUpdateModel action)
    {
        var result = await investigationActionRestService.PutAsync(action.InvestigationActionId, action);

        await OnActionUpdated(result);
    }

    public async Task AddRootCauseAction(InvestigationActionUpdateModel action)
    {
        var result = await investigationActionRestService.PostAsync(action);

        // A missing root-cause id becomes Guid.Empty, which matches no root cause, so the method
        // falls through to a full reload.
        await OnActionAddedToCometFactor(result, action.InvestigationRootCauseId.GetValueOrDefault());
    }

    public async Task AddActionToRootCause(Guid rootCauseId, Guid actionEntityId)
    {
        var model = new InvestigationActionLinkModel
        {
            ActionEntityId = actionEntityId,
            InvestigationRootCauseId = rootCauseId
        };

        var result = await investigationActionRestService.PostAsync(model);

        await OnActionAddedToCometFactor(result, rootCauseId);
    }

    /// <summary>
    /// Adds the new action to the first root cause with a matching id. The tree is then republished
    /// as a new outer list, so subscribers receive a different list reference.
    /// </summary>
    private async Task OnActionAddedToCometFactor(InvestigationActionModel result, Guid rootCauseId)
    {
        if (result != null)
        {
            //We don't need to call service again, we can update the data already held within the trees - refresh the UI.
            foreach (var cf in allCometFactors)
            {
                var rootCause =
                    cf.InvestigationRootCauses.FirstOrDefault(rc => rc.InvestigationRootCauseId == rootCauseId);
                if (rootCause != null)
                {
                    rootCause.InvestigationActions.Add(result);
                    OnCometFactorsUpdated(new List<InvestigationCometFactorNavModel>(allCometFactors));
                    return;
                }
            }
        }

        // Reached when the REST result is null or no cached root cause has the given id.
        await LoadInvestigationCometFactors(investigationId); //just in case, this will make sure the UI refreshes
    }

    private async Task OnActionUpdated(InvestigationActionModel result)
    {
        if (result != null)
        {
            //We don't need to call service again, we can update the data already held within the trees - refresh the UI.

            var actionUpdatedInCollection = false;

            // Matching is on ActionEntityId, not InvestigationActionId. Every root cause that
            // shares the action entity therefore gets the new ActionEntity, not just the one that
            // was edited.
            foreach (var cm in allCometFactors)
            foreach (var rootCause in cm.InvestigationRootCauses)
            foreach (var action in rootCause.InvestigationActions)
                if (action.ActionEntityId == result.ActionEntityId)
                {
                    action.ActionEntity = result.ActionEntity;
                    actionUpdatedInCollection = true;
                }

            if (actionUpdatedInCollection)
            {
                OnCometFactorsUpdated(new List<InvestigationCometFactorNavModel>(allCometFactors));
                return; //If we updated, we don't need to reload the tree. 
            }
        }

        await LoadInvestigationCometFactors(investigationId); //just in case, this will make sure the UI refreshes
    }

    public async Task DeleteAction(Guid investigationActionId, Guid rootCauseId)
    {
        var wasDeleted = await investigationActionRestService.DeleteFromRootCauseAsync(investigationActionId);

        // On success the action is removed locally; a false result triggers a full reload instead.
        if (wasDeleted)
            OnActionRemovedFromCometFactor(investigationActionId, rootCauseId);
        else
            await LoadInvestigationCometFactors(investigationId); //just in case, this will make sure the UI refreshes
    }

    /// <summary>
    /// True when at least two root causes, across all factors, hold an action with this entity id.
    /// For example, if the entity appears in root causes A and B, the filter yields 2 items,
    /// Skip(1) leaves 1, and the result is true; if it appears only in A, the result is false.
    /// </summary>
    public bool ActionIsSharedByRootCauses(InvestigationActionModel action) =>
        allCometFactors.SelectMany(cf => cf.InvestigationRootCauses)
            .Where(rc => rc.InvestigationActions.Any(a => a.ActionEntityId == action.ActionEntityId)).Skip(1).Any();
 
    /// <summary>
    /// If no cached root cause has the id, nothing is published and no reload happens.
    /// </summary>
    private void OnActionRemovedFromCometFactor(Guid investigationActionId, Guid rootCauseId)
    {
        //We don't need to call service again, we can update the data already held within the trees - refresh the UI.
        foreach (var cf in allCometFactors)
        {
            var rootCause = cf.InvestigationRootCauses.FirstOrDefault(rc => rc.InvestigationRootCauseId == rootCauseId);
            if (rootCause != null)
            {
                rootCause.InvestigationActions.RemoveAll(a => a.InvestigationActionId == investigationActionId);
                OnCometFactorsUpdated(new List<InvestigationCometFactorNavModel>(allCometFactors));
                return;
            }
        }
    }

    public async Task ToggleThirdPartyOptOut(Guid cometFactorId, Guid investigationId, string justification)
    {
        // The boolean result decides whether the tree is reloaded; on false the cached lists are
        // left as they are.
        var result = await cometFactorRestService.PostAsync(cometFactorId, justification);
        
        if(result)
        {
            await LoadInvestigationCometFactors(investigationId);
        }
    }

    /// <summary>
    /// Both subjects are fed from the same input list, and the filtered list is built fresh on each
    /// call.
    /// </summary>
    private void OnCometFactorsUpdated(List<InvestigationCometFactorNavModel> cometFactors)
    {
            var nonAdoptedFactors = cometFactors.Where(cf => cf.ThirdPartyOptOutJustification == null).ToList();

            // The cache takes the given list reference itself, so later patches edit the same
            // objects that were just published.
            allCometFactors = cometFactors;

            allCometFactorsSubject.OnNext(cometFactors);
            currentCometFactorsSubject.OnNext(nonAdoptedFactors);
    }

    private Task MergeUpdatedRootCause(InvestigationRootCauseModel updated)
    {
        if (updated != null)
        {
            // Copies only the outer list. The factor objects inside are the same instances held in
            // the cache.
            var nonAdoptedFactors = new List<InvestigationCometFactorNavModel>(allCometFactors);

            var cf = nonAdoptedFactors.FirstOrDefault(cf =>
                cf.InvestigationCometFactorId == updated.InvestigationCometFactorId);
            if (cf != null)
            {
                var rootCauseIndex = cf.InvestigationRootCauses.FindIndex(rc =>
                    rc.InvestigationRootCauseId == updated.InvestigationRootCauseId);
                if (rootCauseIndex != -1)
                {
                    // Swaps in a copied root-cause list before replacing the entry, so the
                    // previous list object that subscribers may hold is not modified.
                    cf.InvestigationRootCauses = [.. cf.InvestigationRootCauses];
                    cf.InvestigationRootCauses[rootCauseIndex] = updated;
                    OnCometFactorsUpdated(nonAdoptedFactors);

                    return Task.CompletedTask;
                }
            }
        }

        // Falls back to a full reload using the stored investigation id, which stays Guid.Empty
        // until a load has run.
        return LoadInvestigationCometFactors(investigationId);
    }

    private readonly IInvestigationCometFactorRestService cometFactorRestService;

    private readonly IInvestigationRootCauseRestService rootCauseRestService;
    private readonly IInvestigationActionRestService investigationActionRestService;

    private readonly ReplaySubject<List<InvestigationCometFactorNavModel>> currentCometFactorsSubject = new(1);
    private readonly ReplaySubject<List<InvestigationCometFactorNavModel>> allCometFactorsSubject = new(1);

    /// <summary>
    /// Starts empty, so patch methods called before any load find nothing and fall through to a
    /// reload.
    /// </summary>
    private List<InvestigationCometFactorNavModel> allCometFactors = [];

    private Guid investigationId;
    private bool isInitialised;
}
