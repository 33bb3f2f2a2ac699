/*
 * Holds the state behind the review and action page and fills it from the investigation UI
 * services. InitAsync subscribes to four service observables, whose callbacks write the comet
 * factor id, the categorised root causes, the selected event and the editability. It then
 * initialises the services, loads root causes for the comet factor, and runs the notepad and root
 * map validations before setting HasLoaded. Properties are set through SetValue so the page can
 * rerender when they change, and Dispose ends every subscription collected in subscriptionSink.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationEvent;
using Comet.Model.Models.InvestigationRootCause;
using Comet.Shared.Abstractions;
using Comet.Services.Interface;
using Comet.Shared.Services.Interfaces;
using Comet.UiServices.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Comet.Application.Assured.AssuredLite.ReviewAndAction;

public class ReviewAndActionViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationActionUiService investigationActionUiService;
    private readonly IRootCauseUiService rootCauseUiService;
    private readonly IValidationUiService validationUiService;
    private readonly INavigationUiService navigationUiService;
    /// <summary>
    /// Collects each subscription made in InitAsync so that Dispose can end them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private List<List<InvestigationRootCauseCategoryDisplayModel>> categorisedRootCauses;
    private InvestigationEventModel eventModel;
    /// <summary>
    /// Set only from the CometFactors stream; it stays Guid.Empty until that stream emits.
    /// </summary>
    private Guid cometFactorId;
    private bool rootCausesLoaded;
    private bool isNotepadValid;
    private bool isRootMapValid;
    private string warningText;
    private Guid investigationId;
    private bool hasLoaded;
    private bool isInvestigationEditable;

    public ReviewAndActionViewModel(IInvestigationStateUiService investigationStateUiService,
        IInvestigationActionUiService investigationActionUiService, IRootCauseUiService rootCauseUiService,
        IValidationUiService validationUiService, INavigationUiService navigationUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.investigationActionUiService = investigationActionUiService;
        this.rootCauseUiService = rootCauseUiService;
        this.validationUiService = validationUiService;
        this.navigationUiService = navigationUiService;
    }

    public List<List<InvestigationRootCauseCategoryDisplayModel>> CategorisedRootCauses
    {
        get => this.categorisedRootCauses;
        set => this.SetValue(ref this.categorisedRootCauses, value);
    }
    
    public InvestigationEventModel EventModel
    {
        get => this.eventModel;
        set => this.SetValue(ref this.eventModel, value);
    }

    public bool RootCausesLoaded
    {
        get => this.rootCausesLoaded;
        set => this.SetValue(ref this.rootCausesLoaded, value);
    }

    public bool IsNotepadValid
    {
        get => this.isNotepadValid;
        set => this.SetValue(ref this.isNotepadValid, value);
    }

    public bool IsRootMapValid
    {
        get => this.isRootMapValid;
        set => this.SetValue(ref this.isRootMapValid, value);
    }

    public string WarningText
    {
        get => this.warningText;
        set => this.SetValue(ref this.warningText, value);
    }

    public bool HasLoaded
    {
        get => this.hasLoaded;
        set => this.SetValue(ref this.hasLoaded, value);
    }

    public bool IsInvestigationEditable
    {
        get => this.isInvestigationEditable;
        set => this.SetValue(ref this.isInvestigationEditable, value);
    }

    public void Dispose()
    {
        this.subscriptionSink.Dispose();
    }

    public async Task InitAsync(Guid investigationId)
    {
        this.investigationId = investigationId;
        
        // The subscriptions are made before the service InitAsync calls so that values those calls
        // publish reach the callbacks.
        this.subscriptionSink.Add(this.investigationActionUiService.CometFactors.Subscribe(this.OnNextCometFactors));
        this.subscriptionSink.Add(this.rootCauseUiService.CategorisedRootCauses
            .Subscribe(this.OnNextCategorisedRootCauses));
        this.subscriptionSink.Add(this.investigationStateUiService.SelectedEvent.Subscribe(this.OnNextEvent));
        this.subscriptionSink.Add(this.investigationStateUiService.CurrentInvestigation.Subscribe(this.OnNextCurrentInvestigation));

        await this.investigationActionUiService.InitAsync(this.investigationId, false);
        await this.investigationStateUiService.InitAsync(this.investigationId);
        // Reads the cometFactorId written by OnNextCometFactors; if that stream has not emitted by
        // now, Guid.Empty is passed.
        await this.rootCauseUiService.LoadCategorisedRootCauses(this.cometFactorId);
        
        // Both checks read EventModel, so they run after the state service init that feeds
        // SelectedEvent; they append to WarningText in this order, with the notepad line first.
        await this.NotepadChecks();
        await this.RootMapChecks();
        
        // Set last, so the page draws the warning or the list only after both checks are done.
        HasLoaded = true;
    }

    public void OnNextCometFactors(List<InvestigationCometFactorNavModel> cometFactors)
    {
        // Only the first comet factor is used; an empty list throws ArgumentOutOfRangeException.
        this.cometFactorId = cometFactors[0].InvestigationCometFactorId;
    }

    public void OnNextCategorisedRootCauses(List<List<InvestigationRootCauseCategoryDisplayModel>> incomingCategorisedRootCauses)
    {
        CategorisedRootCauses = incomingCategorisedRootCauses;

        // A null or empty list gives false, while an incoming list of two categories gives true.
        RootCausesLoaded = CategorisedRootCauses?.Any() ?? false;
    }

    private void OnNextEvent(InvestigationEventModel investigationEventModel)
    {
        EventModel = investigationEventModel;
    }

    public void GoToDiscoverAnalyse()
    {
        this.navigationUiService.NavigateToAssuredLiteDiscoverAndAnalyse(this.investigationId, false, false);
    }

    private async Task NotepadChecks()
    {
        // Without a selected event, validation is skipped and IsNotepadValid keeps its previous
        // value, which is false unless set before, so the warning line is added.
        if (this.EventModel != null)
        {
            IsNotepadValid = await this.validationUiService.ValidateNotepad(this.EventModel.InvestigationEventId);
        }

        if (!IsNotepadValid)
        {
            // WarningText starts as null, and concatenating onto null yields just this line.
            WarningText += "Please ensure you have selected at least 1 notepad category and provided evidence. \n";
        }
    }

    private async Task RootMapChecks()
    {
        if (this.EventModel != null)
        {
            // Requires the event's InvestigationCometFactorId to have a value; .Value on null
            // throws InvalidOperationException.
            bool isRootMapValid =
                await this.validationUiService.ValidateRootCauses(this.EventModel.InvestigationCometFactorId!.Value);

            IsRootMapValid = isRootMapValid;
        }

        if (!IsRootMapValid)
        {
            WarningText += "Please ensure you have selected at least 1 root cause and provided evidence. \n";
        }
    }

    private void OnNextCurrentInvestigation(InvestigationModel incomingCurrentInvestigation)
    {
        // True only when the investigation is not closed, not archived and not deleted; any one
        // flag set gives false, which the page passes to each card as InvestigationEdit.
        IsInvestigationEditable = !incomingCurrentInvestigation.IsClosed
            && !incomingCurrentInvestigation.Archived
            && !incomingCurrentInvestigation.IsDeleted;
    }
}
