/*
 * Exposes investigation action data to UI code as replayed observable streams and wraps the REST
 * calls that change it. Each Load method awaits one REST or UI-service query and pushes the result
 * into a ReplaySubject of size one, so late subscribers get the latest value. AddAction and
 * DeleteAction write through the action REST service and then run ReloadData. ReloadData refreshes
 * the comet factors, the action list and the categorised root causes, plus that root cause's
 * actions when a root cause id is given. The cometFactorId field, set by LoadCurrentCometFactor,
 * is shared state that ReloadData reads for the root-cause reload, so that call should precede
 * these mutations.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Model.Action;
using Comet.Model.InvestigationAction;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.Model.Models.Action;
using Comet.Model.Models.SuggestedAction;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Services.Interfaces;
using Comet.Services.Intefaces;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;

namespace Comet.Services;

public class InvestigationActionUiService : IInvestigationActionUiService, IUiService
{
    /// <summary>
    /// Each subject buffers only its latest value: a new subscriber at once receives the last
    /// pushed item, or nothing until the first OnNext.
    /// </summary>
    private readonly ReplaySubject<InvestigationCometFactorNavModel?> currentCometFactorSubject = new ReplaySubject<InvestigationCometFactorNavModel?>(1);
    private readonly ReplaySubject<InvestigationRootCauseModel?> currentRootCauseSubject = new ReplaySubject<InvestigationRootCauseModel?>(1);
    
    private readonly ReplaySubject<List<InvestigationActionModel>?> investigationActionsSubject =
        new ReplaySubject<List<InvestigationActionModel>?>(1);
    

    private readonly ReplaySubject<List<InvestigationActionModel>> selectedRootCauseActionsSubject =
        new ReplaySubject<List<InvestigationActionModel>>(1);


    private readonly ReplaySubject<List<SuggestedActionModel>?> suggestedActionsSubject =
        new ReplaySubject<List<SuggestedActionModel>?>(1);

    
    private readonly ReplaySubject<List<ActionModel>?> trackerActionsSubject = new ReplaySubject<List<ActionModel>?>(1);

    private readonly IInvestigationActionRestService investigationActionRestService;

    private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;

    private readonly IInvestigationRootCauseRestService investigationRootCauseRestService;


    private readonly IRootCauseUiService rootCauseUiService;
    private readonly ISuggestedActionRestService suggestedActionRestService;
    /// <summary>
    /// Assigned by LoadCurrentCometFactor once the lookup returns, and read by ReloadData to reload
    /// categorised root causes; no other member here writes it.
    /// </summary>
    private Guid cometFactorId;

    public InvestigationActionUiService(
        IInvestigationCometFactorUiService investigationCometFactorUiService,
        IRootCauseUiService rootCauseUiService,
        IInvestigationRootCauseRestService investigationRootCauseRestService,
        ISuggestedActionRestService suggestedActionRestService,
        IInvestigationActionRestService investigationActionRestService,
        IActionAttachmentRestService actionAttachmentRestService
    )
    {
        this.investigationCometFactorUiService = investigationCometFactorUiService;
        this.rootCauseUiService = rootCauseUiService;
        this.investigationRootCauseRestService = investigationRootCauseRestService;
        this.suggestedActionRestService = suggestedActionRestService;
        this.investigationActionRestService = investigationActionRestService;
    }

    /// <summary>
    /// Passed straight through from the comet factor UI service, so this list is filled by
    /// LoadCometFactors rather than by a subject in this class.
    /// </summary>
    public IObservable<List<InvestigationCometFactorNavModel>?>? CometFactors =>
        investigationCometFactorUiService.CurrentCometFactors;

    public IObservable<InvestigationCometFactorNavModel?> CurrentCometFactor =>
        currentCometFactorSubject.AsObservable();

    public IObservable<InvestigationRootCauseModel?> CurrentRootCause =>
        currentRootCauseSubject.AsObservable();

    public IObservable<List<InvestigationActionModel>?> InvestigationActions =>
        investigationActionsSubject.AsObservable();

    public IObservable<List<InvestigationActionModel>> SelectedRootCauseActions =>
        selectedRootCauseActionsSubject.AsObservable();

    public IObservable<List<SuggestedActionModel>?>? SuggestedActionsByRootCause => suggestedActionsSubject.AsObservable();

    public IObservable<List<ActionModel>?> TrackerActions =>
        trackerActionsSubject.AsObservable();

    /// <summary>
    /// Posts the new action linked to the investigation and root cause, then reloads every
    /// dependent stream; the reload awaits the post, so subscribers receive lists fetched after the
    /// server call has completed.
    /// </summary>
    public async Task AddAction(Guid investigationId, string action, Guid selectedRootCauseId)
    {
        var updateModel = new InvestigationActionUpdateModel
        {
            InvestigationRootCauseId = selectedRootCauseId,
            InvestigationId = investigationId,
            Action = action
        };

        await investigationActionRestService.PostAsync(updateModel);

        await ReloadData(investigationId, selectedRootCauseId);
    }

    public async Task DeleteAction(InvestigationActionModel action)
    {
        // Deletes first, then reloads using the action's own root cause id; if that id is null,
        // ReloadData skips refreshing the selected root cause actions.
        await investigationActionRestService.DeleteAsync(action.InvestigationActionId);

        await ReloadData(action.InvestigationId.GetValueOrDefault(), action.InvestigationRootCauseId);
    }

    /// <summary>
    /// Comet factors always load first; with cometFactorsOnly set, the action list and tracker
    /// actions are not fetched and their subjects keep any earlier value.
    /// </summary>
    public async Task InitAsync(Guid investigationId, bool cometFactorsOnly = false)
    {
        await LoadCometFactors(investigationId);

        if (cometFactorsOnly)
        {
            return;
        }

        await LoadInvestigationActions(investigationId);

        await LoadTrackerActions(investigationId);
    }

    public Task LoadCometFactors(Guid investigationId)
    {
        return investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);
    }

    public async Task LoadTrackerActions(Guid investigationId)
    {
        var models = await GetActionsForTrackerAsync(investigationId);

        trackerActionsSubject.OnNext(models);
    }

    public async Task LoadCurrentCometFactor(Guid cometFactorId)
    {
        // The field is assigned only after the lookup returns, so if GetCometFactorById throws,
        // neither the field nor the subject changes.
        var cometFactor = await GetCometFactorById(cometFactorId);

        this.cometFactorId = cometFactorId;

        currentCometFactorSubject.OnNext(cometFactor);
    }

    public async Task LoadCurrentRootCause(Guid rootCauseId)
    {
        var model = await GetCurrentRootCause(rootCauseId);

        currentRootCauseSubject.OnNext(model);
    }

    public async Task LoadInvestigationActions(Guid investigationId)
    {
        var models = await GetActionsByInvestigationIdAsync(investigationId);

        investigationActionsSubject.OnNext(models);
    }

    public async Task LoadSelectedRootCauseActions(Guid selectedRootCauseId)
    {
        var selectedRootCauseActions = await GetSelectedRootCauseActions(selectedRootCauseId);

        selectedRootCauseActionsSubject.OnNext(selectedRootCauseActions);
    }

    /// <summary>
    /// The result, possibly null, is pushed as it is, so subscribers must handle a null list.
    /// </summary>
    public async Task LoadSuggestedActionsByRootCauseAsync(Guid investigationId, string rootCause)
    {
        var models = await suggestedActionRestService.GetByRootCause(investigationId, rootCause);

        suggestedActionsSubject.OnNext(models);
    }

    /// <summary>
    /// Only sends the update; unlike the action methods it reloads no stream, so CurrentRootCause
    /// keeps its old value until LoadCurrentRootCause runs again.
    /// </summary>
    public async Task UpdateRootCauseDetails(InvestigationRootCauseModel model)
    {
        await investigationRootCauseRestService.PutAsync(model.InvestigationRootCauseId, model);
    }

    /// <summary>
    /// The PUT completes before the reload, and InvestigationId must have a value: .Value throws
    /// InvalidOperationException on null, which would leave the update stored but the list not
    /// refreshed. Only the investigation action list reloads here, not the selected root cause
    /// actions.
    /// </summary>
    public async Task<InvestigationActionModel> UpdateInvestigationAction(InvestigationActionUpdateModel model)
    {
        var action = await investigationActionRestService.PutAsync(model.InvestigationActionId, model);
        await LoadInvestigationActions(model.InvestigationId.Value);

        return action;
    }

    public Task<List<ActionLookupModel>> GetActionLookupForRootCause(Guid investigationId, Guid rootCauseId)
    {
        return investigationActionRestService.GetActionLookupForRootCause(investigationId, rootCauseId);
    }

    public Task<InvestigationActionModel> GetAction(Guid actionId)
    {
        return investigationActionRestService.GetAsync(actionId);
    }

    private async Task<List<InvestigationActionModel>?> GetActionsByInvestigationIdAsync(Guid investigationId)
    {
        return await investigationActionRestService.GetByInvestigation(investigationId);
    }

    private async Task<InvestigationCometFactorNavModel?> GetCometFactorById(Guid cometFactorId)
    {
        return await investigationCometFactorUiService.GetSingleCometFactor(cometFactorId);
    }

    private async Task<List<ActionModel>?> GetActionsForTrackerAsync(Guid investigationId)
    {
        return await investigationActionRestService.GetByInvestigationForTracker(investigationId);
    }

    private async Task<InvestigationRootCauseModel?> GetCurrentRootCause(Guid rootCauseId)
    {
        return await investigationRootCauseRestService.GetbyRootCauseId(rootCauseId);
    }

    private async Task<List<InvestigationActionModel>?> GetSelectedRootCauseActions(Guid selectedRootCauseId)
    {
        return await investigationActionRestService.GetByRootCauseId(selectedRootCauseId);
    }

    /// <summary>
    /// The calls run strictly in this order, each awaiting the previous one, so a failing call
    /// stops the later reloads and leaves their subjects holding older values.
    /// </summary>
    private async Task ReloadData(Guid investigationId, Guid? selectedRootCauseId)
    {
        await LoadCometFactors(investigationId);

        await LoadInvestigationActions(investigationId);

        await rootCauseUiService.LoadCategorisedRootCauses(cometFactorId);

        if (selectedRootCauseId != null)
        {
            await LoadSelectedRootCauseActions(selectedRootCauseId.GetValueOrDefault());
        }
    }
}
