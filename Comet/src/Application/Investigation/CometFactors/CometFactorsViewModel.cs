/*
 * Backs a screen that lists an investigation's comet factors and its latent-factor events and
 * event data. InitAsync reads the third-party opt-out setting, subscribes to the investigation,
 * selected-event, selected-event-data and comet-factor streams, and then asks the services to
 * load, so the loads' results reach the callbacks. The callbacks copy investigation status and
 * latent factors into bindable properties, replace the comet factor list, or patch one matching
 * entry in place. Subscriptions are held until Dispose, and opt-out changes pass through
 * confirmation modals before the state service is told to refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using CometFactorsResources = Comet.Resources.InvestigateModule.Investigation.CometFactors.CometFactors;
using CompositeDisposable = System.Reactive.Disposables.CompositeDisposable;

namespace Comet.Application.Investigation.CometFactors;

public class CometFactorsViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Used only to start the investigation load in InitAsync; stream subscriptions and refreshes
    /// go through stateUiService, a separately injected instance of the same interface.
    /// </summary>
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
    private readonly INavigationUiService navigationUiService;
    private readonly IInvestigationStateUiService stateUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IPdfSettingsUiService pdfSettingsUiService;

    private bool isLoading;
    public bool IsLoading
    {
        get => isLoading;
        set => SetValue(ref isLoading, value);
    }

    private List<InvestigationCometFactorNavModel> cometFactors;
    public List<InvestigationCometFactorNavModel> CometFactors
    {
        get => cometFactors;
        set => SetValue(ref cometFactors, value, true);
    }

    private bool isClosed;
    public bool IsClosed
    {
        get => isClosed;
        set => SetValue(ref isClosed, value);
    }

    private bool isArchived;
    public bool IsArchived
    {
        get => isArchived;
        set => SetValue(ref isArchived, value);
    }

    private bool isDeleted;
    public bool IsDeleted
    {
        get => isDeleted;
        set => SetValue(ref isDeleted, value);
    }

    private List<InvestigationEventDataModel> latentFactorEventDatas;
    public List<InvestigationEventDataModel> LatentFactorEventDatas
    {
        get => latentFactorEventDatas;
        set => SetValue(ref latentFactorEventDatas, value, true);
    }

    private List<InvestigationEventModel> latentFactorEvents;
    public List<InvestigationEventModel> LatentFactorEvents
    {
        get => latentFactorEvents;
        set => SetValue(ref latentFactorEvents, value, true);
    }

    /// <summary>
    /// Collects every subscription made in InitAsync so Dispose can release them together; each
    /// further InitAsync call adds another set of four.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    /// <summary>
    /// Set only when the investigation stream emits, not from the InitAsync argument, so ordering,
    /// navigation and opt-out calls made before the first emission use the field's default.
    /// </summary>
    private Guid investigationId;

    private bool optOutEnabled;
    public bool OptOutEnabled
    {
        get => optOutEnabled;
        set => SetValue(ref optOutEnabled, value);
    }

    public CometFactorsViewModel(
        IInvestigationStateUiService investigationStateUiService,
        IInvestigationCometFactorUiService investigationCometFactorUiService,
        IInvestigationStateUiService stateUiService,
        INavigationUiService navigationUiService,
        ICometModalUiService cometModalUiService,
        IPdfSettingsUiService pdfSettingsUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.investigationCometFactorUiService = investigationCometFactorUiService;
        this.stateUiService = stateUiService;
        this.navigationUiService = navigationUiService;
        // Starting with empty lists lets the selection callbacks run FirstOrDefault before the
        // first comet factor emission arrives.
        cometFactors = new();
        latentFactorEvents = new();
        latentFactorEventDatas = new();
        this.cometModalUiService = cometModalUiService;
        this.pdfSettingsUiService = pdfSettingsUiService;
    }

    /// <summary>
    /// Editing is allowed only while the investigation is open, unarchived and not deleted; any one
    /// flag set turns it off.
    /// </summary>
    public bool IsEdit => !IsClosed && !IsArchived && !IsDeleted;

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    /// <summary>
    /// IsLoading stays true until both loads finish; an exception from any awaited step propagates
    /// and leaves it true.
    /// </summary>
    public async Task InitAsync(Guid investigationId)
    {
        IsLoading = true;

        var settings = await pdfSettingsUiService.GetValues();
        OptOutEnabled = settings.ThirdPartyCometFactorOptOut;

        // Subscribing before the loads below means emissions caused by those loads reach the
        // callbacks.
        subscriptionSink.Add(stateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        subscriptionSink.Add(stateUiService.SelectedEvent.Subscribe(OnNextEventState));
        subscriptionSink.Add(stateUiService.SelectedEventData.Subscribe(OnNextEventDataState));
        subscriptionSink.Add(investigationCometFactorUiService.AllCometFactors.Subscribe(OnNextCometFactors));

        await investigationStateUiService.InitAsync(investigationId);
        await investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);

        IsLoading = false;
    }

    /// <summary>
    /// The increment string is passed through unchanged; its meaning and the resulting list are
    /// decided by the service, which should republish through AllCometFactors.
    /// </summary>
    public async Task UpdateCometFactorOrder(Guid cometFactorId, string increment)
    {
        await investigationCometFactorUiService.ChangeOrder(cometFactorId, increment, investigationId);
    }

    private void OnNextCometFactors(List<InvestigationCometFactorNavModel> models)
    {
        CometFactors = models;
    }

    /// <summary>
    /// Ignores null selections; otherwise swaps the EventData of the first comet factor whose event
    /// data id matches, editing that entry without reassigning the CometFactors list.
    /// </summary>
    private void OnNextEventDataState(InvestigationEventDataModel model)
    {
        if (model != null)
        {
            var cometFactor = CometFactors.FirstOrDefault(x => x.EventData?.InvestigationEventDataId == model.InvestigationEventDataId);

            if (cometFactor != null)
            {
                cometFactor.EventData = model;
            }
        }
    }

    /// <summary>
    /// Same in-place patch as the event data handler, but matched on the event id and replacing the
    /// Event reference.
    /// </summary>
    private void OnNextEventState(InvestigationEventModel model)
    {
        if (model != null)
        {
            var cometFactor = CometFactors.FirstOrDefault(x => x.Event?.InvestigationEventId == model.InvestigationEventId);

            if (cometFactor != null)
            {
                cometFactor.Event = model;
                cometFactor.Event.DateAndTime = model.DateAndTime;
            }
        }
    }

    private void OnNextInvestigation(InvestigationModel investigation)
    {
        investigationId = investigation.InvestigationId;
        IsClosed = investigation.IsClosed;
        IsArchived = investigation.Archived;
        IsDeleted = investigation.IsDeleted;

        // Keeps events whose nullable latent flag is true; a null flag counts as not latent.
        LatentFactorEvents = investigation.InvestigationEvents
            .Where(e => e.IsLatentFactor.HasValue && e.IsLatentFactor.Value)
            .ToList();

        // Gathers latent event data from every event, including events that are not themselves
        // latent, then removes duplicates using the model type's default equality.
        var eventDatas = new List<InvestigationEventDataModel>();
        foreach (var eEvent in investigation.InvestigationEvents)
        {
            eventDatas.AddRange(eEvent.InvestigationEventDatas.Where(iEventData => iEventData.IsLatentFactor.GetValueOrDefault()));
        }
        LatentFactorEventDatas = eventDatas.Distinct().ToList();
    }

    public void NavigateToSidGrid()
    {
        // Both flags are passed as false; their meaning is defined by the navigation service.
        navigationUiService.NavigateToSidGrid(investigationId, false, false);
    }

    /// <summary>
    /// Shows the opt-out modal for a comet factor.
    /// </summary>
    /// <param name="cometFactor">The comet factor model.</param>
    public async Task ShowCometFactorOptOutModalAsync(InvestigationCometFactorModel cometFactor)
    {
        // Not opted out means an opt-out request; an already opted-out factor takes the opt-in
        // branch instead.
        if (!cometFactor.IsOptedOut)
        {
            // An extra confirmation appears only when the factor has root causes, and cancelling
            // it stops before the opt-out modal opens.
            if (cometFactor.InvestigationRootCauses.Any())
            {
                var confirm = await cometModalUiService.ConfirmOkCancel(
                    CometFactorsResources.CfOptOut,
                    CometFactorsResources.CfOptOutConfirmationMessage);

                if (!confirm)
                {
                    return;
                }
            }

            var result = await cometModalUiService.ShowCometFactorOptOutModal();

            if (!result.Cancelled)
            {
                // The modal's Data is cast to string and passed with the ids; a non-string value
                // would throw here.
                await investigationCometFactorUiService.ToggleThirdPartyOptOut(
                    cometFactor.InvestigationCometFactorId, investigationId, (string)result.Data);

                // Asks the state service for fresh investigation data after the toggle, which the
                // subscriptions then pick up.
                await stateUiService.RefreshInvestigationAsync();
            }
        }
        else
        {
            var confirm = await cometModalUiService.ConfirmOkCancel(
                CometFactorsResources.CfOptIn,
                CometFactorsResources.CfOptInConfirmationMessage);

            if (confirm)
            {
                // Opting back in sends null in place of the text collected when opting out.
                await investigationCometFactorUiService.ToggleThirdPartyOptOut(
                    cometFactor.InvestigationCometFactorId, investigationId, null);

                await stateUiService.RefreshInvestigationAsync();
            }
        }
    }
}
