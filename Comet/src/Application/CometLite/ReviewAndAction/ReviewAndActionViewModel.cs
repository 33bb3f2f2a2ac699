using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model;
using Comet.Model.Investigation;
using Comet.Model.InvestigationEvent;
using Comet.Model.Models;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Resources.InvestigateModule.Investigation.ReviewAndActionLite;
using Comet.UiServices.Interface;
using System.Reactive.Disposables;
using Comet.Model.Models.Setting;

namespace Comet.Application.CometLite.ReviewAndAction;

/// <summary>
/// Gates report creation. It gathers investigation state and warns the user when notes, root causes
/// or required barrier evaluations are incomplete.
/// </summary>
public class ReviewAndActionViewModel : ViewModelBase, IDisposable
{
    #region Fields

    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationActionUiService investigationActionUiService;
    private readonly IRootCauseUiService rootCauseUiService;
    private readonly IValidationUiService validationUiService;
    private readonly INavigationUiService navigationUiService;
    private readonly IPdfSettingsUiService pdfSettingsUiService;
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
    private List<List<Model.Models.InvestigationRootCause.InvestigationRootCauseCategoryDisplayModel>>
        categorisedRootCauses;
    private InvestigationEventModel eventModel;
    private Guid cometFactorId;
    private bool rootCausesLoaded;
    private bool isNotepadValid;
    private bool isRootMapValid;
    private string warningText;
    private Guid investigationId;
    private bool isInvestigationClosed;
    private bool hasLoaded;
    private bool isBarrierEvaluationMandatory;
    private bool allBarriersAssigned;
    private bool isClosed;
    private string barrierControlType;

    #endregion

    #region Constructors

    public ReviewAndActionViewModel(
        IInvestigationStateUiService investigationStateUiService,
        IInvestigationActionUiService investigationActionUiService,
        IRootCauseUiService rootCauseUiService,
        IValidationUiService validationUiService,
        INavigationUiService navigationUiService,
        IPdfSettingsUiService pdfSettingsUiService)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.investigationActionUiService = investigationActionUiService;
        this.rootCauseUiService = rootCauseUiService;
        this.validationUiService = validationUiService;
        this.navigationUiService = navigationUiService;
        this.pdfSettingsUiService = pdfSettingsUiService;
    }

    #endregion

    #region Properties

    /// <summary>
    /// All categorised root causes
    /// </summary>
    public List<List<Model.Models.InvestigationRootCause.InvestigationRootCauseCategoryDisplayModel>>
        CategorisedRootCauses
    {
        get => categorisedRootCauses;
        set
        {
            _ = SetValue(ref categorisedRootCauses, value,
                true,
                nameof(CategorisedRootCauses));
        }
    }

    /// <summary>
    /// The event currently being displayed/selected
    /// </summary>
    public InvestigationEventModel EventModel
    {
        get => eventModel;
        set
        {
            _ = SetValue(ref eventModel, value,
                false,
                nameof(EventModel));
        }
    }

    /// <summary>
    /// If the Root Causes have been loaded or not
    /// </summary>
    public bool RootCausesLoaded
    {
        get => rootCausesLoaded;
        set
        {
            _ = SetValue(ref rootCausesLoaded, value,
                false,
                nameof(RootCausesLoaded));
        }
    }

    /// <summary>
    /// If we have a valid CometLite note for entry for each category and each code has a rootcause map asssign to it
    /// </summary>
    public bool IsNotepadValid
    {
        get => isNotepadValid;
        set
        {
            _ = SetValue(ref isNotepadValid, value,
                false,
                nameof(IsNotepadValid));
        }
    }

    /// <summary>
    /// If this Is Valid to process report
    /// </summary>
    public bool IsRootMapValid
    {
        get => isRootMapValid;
        set
        {
            _ = SetValue(ref isRootMapValid, value,
                false,
                nameof(IsRootMapValid));
        }
    }

    /// <summary>
    /// Warning text for the end user
    /// </summary>
    public string WarningText
    {
        get => warningText;
        set
        {
            _ = SetValue(ref warningText, value,
                false,
                nameof(WarningText));
        }
    }

    /// <summary>
    /// If the current investigation has a editable state
    /// </summary>
    public bool IsInvestigationEditable
    {
        // The backing field is named isInvestigationClosed, but it holds the editable flag, which
        // is true when the investigation is open.
        get => isInvestigationClosed;
        set
        {
            _ = SetValue(ref isInvestigationClosed, value,
                false,
                nameof(IsInvestigationEditable));
        }
    }

    /// <summary>
    /// New value to indicate that this component does need initialising and loaded
    /// </summary>
    public bool HasLoaded
    {
        get => hasLoaded;
        set
        {
            _ = SetValue(ref hasLoaded, value,
                false,
                nameof(HasLoaded));
        }
    }


    /// <summary>
    /// Should barrier evaluation results be evaluated before allowing report creation (from settings)
    /// </summary>
    public bool IsBarrierEvaluationMandatory
    {
        get => isBarrierEvaluationMandatory;
        set
        {
            _ = SetValue(ref isBarrierEvaluationMandatory, value,
                false,
                nameof(IsBarrierEvaluationMandatory));
        }
    }

    /// <summary>
    /// Are all the evaluation items assigned
    /// </summary>
    public bool AllBarriersAssigned
    {
        get => allBarriersAssigned;
        set
        {
            _ = SetValue(ref allBarriersAssigned, value,
                false,
                nameof(AllBarriersAssigned));
        }
    }

    /// <summary>
    /// Check if the investigation is closed
    /// </summary>
    public bool IsClosed
    {
        get => isClosed;
        set
        {
            _ = SetValue(ref isClosed, value,
                false,
                nameof(IsClosed));
        }
    }

    /// <summary>
    /// What Barrier control type is being used
    /// </summary>
    public string BarrierControlType
    {
        get => barrierControlType;
        set
        {
            _ = SetValue(ref barrierControlType, value,
                false,
                nameof(BarrierControlType));
        }
    }

    #endregion

    #region Public

    /// <summary>
    /// View Model Dispose
    /// </summary>
    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync(Guid investigationId)
    {
        this.investigationId = investigationId;
        // The subscriptions must be in place before the InitAsync calls, so the state those calls
        // push sets EventModel, IsClosed and cometFactorId before the checks run.
        subscriptionSink.Add(investigationActionUiService.CometFactors.Subscribe(OnNextCometFactors));
        // observe the rootcauses from the state
        subscriptionSink.Add(rootCauseUiService.CategorisedRootCauses
            .Subscribe(OnNextCategorisedRootCauses));
        subscriptionSink.Add(investigationStateUiService.SelectedEvent
            .Subscribe(OnNextEvent));
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation
            .Subscribe(OnNextCurrentInvestigation));

        // initialise the data
        await investigationActionUiService.InitAsync(investigationId, false);
        // Load in the investigation data
        await investigationStateUiService.InitAsync(investigationId);

        // get the setting to see if it is mandatory to have a barrier evaluation
        SettingCollection valueCollection = await pdfSettingsUiService.GetValues();
        // This reads IsClosed, which is set by the CurrentInvestigation subscription, so it
        // depends on that subscription having fired during the init calls above.
        IsBarrierEvaluationMandatory = valueCollection.MandatoryBarrierEvaluation && !IsClosed;

        // checks
        WarningText = string.Empty;
        // Each check appends its own line, so the text has to be cleared first. Otherwise a
        // repeated init would build up duplicate warnings.
        await NotepadChecks();
        await RootMapChecks();
        // BarrierChecks must follow the setting assignment above, because it branches on
        // IsBarrierEvaluationMandatory.
        BarrierChecks();
        // This uses the first comet factor id captured by OnNextCometFactors. If none arrived,
        // Guid.Empty is passed.
        await rootCauseUiService.LoadCategorisedRootCauses(cometFactorId);
        // now set HasLoaded so that we can continue to the UI
        HasLoaded = CategorisedRootCauses != null;
    }

    /// <summary>
    /// Get the category ID of the converging model as it is required to get the list of root causes
    /// </summary>
    /// <param name="cometFactors"></param>
    public void OnNextCometFactors(List<Model.InvestigationCometFactor.InvestigationCometFactorNavModel> cometFactors)
    {
        if (cometFactors?.Any() == true)
        {
            // Only the first factor is used. An empty or null list leaves the previous id
            // unchanged.
            cometFactorId = cometFactors[0].InvestigationCometFactorId;
        }
    }

    /// <summary>
    /// Create a model which uses this class to observe the data and only update local members used in this component
    /// </summary>
    /// <param name="incomingCategorisedRootCauses"></param>
    public void OnNextCategorisedRootCauses(
        List<List<Model.Models.InvestigationRootCause.InvestigationRootCauseCategoryDisplayModel>>
            incomingCategorisedRootCauses)
    {
        CategorisedRootCauses = incomingCategorisedRootCauses;
        RootCausesLoaded = CategorisedRootCauses?.Any() == true;
    }

    #endregion

    #region Private

    /// <summary>
    /// Grab the current event model
    /// </summary>
    /// <param name="investigationEventModel"></param>
    private void OnNextEvent(InvestigationEventModel investigationEventModel)
    {
        EventModel = investigationEventModel;
    }

    public void GoToDiscoverAnalyse()
    {
        navigationUiService.NavigateToDiscoveryLite(investigationId, false, false);
    }

    /// <summary>
    /// Checks the notepad has data for all categories and codes it needs
    /// </summary>
    /// <returns></returns>
    private async Task NotepadChecks()
    {
        if (EventModel == null)
        {
            WarningText += ReviewAndActionLite.ProblemRetrieving + "\n";
            return;
        }

        IsNotepadValid = await validationUiService.ValidateNotepad(EventModel.InvestigationEventId);
        if (!IsNotepadValid)
        {
            WarningText += ReviewAndActionLite.PleaseEnsure + "\n";
        }
    }

    /// <summary>
    /// Checks the root map has data for all categories and codes it needs
    /// </summary>
    /// <returns></returns>
    private async Task RootMapChecks()
    {
        if (EventModel == null)
        {
            WarningText += ReviewAndActionLite.ProblemRetrieving + "\n";
            return;
        }

        // .Value throws if the event has no comet factor id.
        bool valid = await validationUiService.ValidateRootCauses(EventModel.InvestigationCometFactorId.Value);
        IsRootMapValid = valid;

        if (!IsRootMapValid)
        {
            WarningText += ReviewAndActionLite.PleaseEnsureRootCause + "\n";
        }
    }

    /// <summary>
    /// Checks if all barriers have been assigned
    /// </summary>
    /// <returns></returns>
    private void BarrierChecks()
    {
        if (EventModel == null)
        {
            WarningText += ReviewAndActionLite.ProblemRetrieving + "\n";
            return;
        }

        // is the setting mandatory?
        if (IsBarrierEvaluationMandatory)
        {
            AllBarriersAssigned = investigationStateUiService.AreAllBarriersAssigned();

            if (!AllBarriersAssigned)
            {
                // This line has no trailing "\n", unlike the other warnings. It is always the last
                // one appended, though.
                WarningText += string.Format(ReviewAndActionLite.EnsureSelectedEvaluated, BarrierControlType);
            }
        }
        // not mandatory so ignore the bool and just assign to true
        else
        {
            AllBarriersAssigned = true;
        }
    }

    /// <summary>
    /// Update the editable/uneditable state settings
    /// </summary>
    /// <param name="incomingCurrentInvestigation"></param>
    private void OnNextCurrentInvestigation(InvestigationModel incomingCurrentInvestigation)
    {
        IsInvestigationEditable = !incomingCurrentInvestigation.IsClosed &&
                                  !incomingCurrentInvestigation.Archived &&
                                  !incomingCurrentInvestigation.IsDeleted;
        BarrierControlType = incomingCurrentInvestigation.BarrierControlType;
        IsClosed = incomingCurrentInvestigation.IsClosed;

        // Assumes at least one event exists, and always selects the first one, which then drives
        // EventModel through the SelectedEvent subscription.
        investigationStateUiService.SetSelectedEvent(incomingCurrentInvestigation.InvestigationEvents[0]);
    }

    #endregion
}
