/*
 * Backs the modal for adding or editing an action attached to an investigation root cause.
 * InitAsync chooses the mode from the action id and fills the form. When editing, it fills the
 * form from the stored action. When adding, it fills it from comet factor and suggested-action
 * streams plus a lookup of previous actions for the root cause. Save then dispatches to an update
 * or an add: an add either links the chosen previous action, or validates and creates a new action
 * by name. Every successful path closes the dialog with an Ok result, and subscriptions live in
 * subscriptionSink until Dispose.
 */
using Comet.Common;
using Comet.Common.Settings;
using Comet.DialogSystem;
using Comet.Model.InvestigationAction;
using Comet.Model.Models.Action;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Options;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Disposables;
using CommonResources = Comet.Resources.Common.Common;
using ReviewAndActionResources = Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction;

namespace Comet.Application.Investigation.ReviewAndAction;

public class RootCauseActionModalViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
    private readonly IInvestigationActionUiService investigationActionUiService;
    private readonly IOptionsMonitor<CometSettings> cometSettings;
    private readonly IToastUiService toastUiService;
    /// <summary>
    /// Holds every stream subscription taken while adding, so a single Dispose releases them
    /// together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    /// <summary>
    /// Set by InitAsync and used by AddAction and UpdateAction to close the dialog, so InitAsync
    /// must run before Save.
    /// </summary>
    private ModalDialogReference modalDialogReference;
    /// <summary>
    /// Not a parameter: filled from the loaded action when editing, or from the matching comet
    /// factor in OnNextCometFactors when adding; stays Guid.Empty if neither supplies it.
    /// </summary>
    private Guid investigationId;
    private string saveText;
    private string rootCauseText;
    private bool humanFactorAnalysisVisible;
    private string humanFactorEvidence;
    private string failureStage;
    private string failureSubStage;
    private string rootCauseCode;
    private Guid cometFactorId;
    private Guid rootCauseId;
    private Guid investigationActionId;
    private string rootCauseJustification;
    private string title;
    private string name;
    private bool performanceFactorsVisible;
    private List<string> performanceFactors;
    private bool rootCauseVisible;
    private List<string> preventiveActionPrompts = new();
    private bool preventiveActionPromptsVisible;
    private bool previousActionsVisible;
    private bool previousActionsEnabled;
    private List<ActionLookupModel> previousActions;
    private Guid? selectedPreviousActionId;
    /// <summary>
    /// Starts true so the name field is usable until a previous action is picked.
    /// </summary>
    private bool newActionFieldsEnabled = true;
    private EditContext editContext;
    /// <summary>
    /// Fixed by InitAsync and read by Save to choose between UpdateAction and AddAction.
    /// </summary>
    private bool editing = false;
    public RootCauseActionModalViewModel(IInvestigationCometFactorUiService investigationCometFactorUiService,
                                         IOptionsMonitor<CometSettings> cometSettings,
                                         IToastUiService toastUiService,
                                         IInvestigationActionUiService investigationActionUiService)
    {
        this.cometSettings = cometSettings;
        this.toastUiService = toastUiService;
        this.investigationActionUiService = investigationActionUiService;
        this.investigationCometFactorUiService = investigationCometFactorUiService;
        // The edit context wraps this view model itself, so validation runs against its own
        // properties such as the required Name.
        EditContext=new EditContext(this);
    }
    public string SaveText
    {
        get => saveText;
        set => SetValue(ref saveText, value);
    }
    public string RootCauseCode
    {
        get => rootCauseCode;
        set => SetValue(ref rootCauseCode, value);
    }
    public string RootCauseText
    {
        get => rootCauseText;
        set => SetValue(ref rootCauseText, value);
    }
    public string RootCauseJustification
    {
        get => rootCauseJustification;
        set => SetValue(ref rootCauseJustification, value);
    }
    /// <summary>
    /// Derived, not stored: true only when the root cause carries non-empty justification details,
    /// e.g. null or empty hides the section.
    /// </summary>
    public bool RootCauseJustificationVisible => !string.IsNullOrEmpty(RootCauseJustification);
    public bool RootCauseVisible
    {
        get => rootCauseVisible;
        set => SetValue(ref rootCauseVisible, value);
    }
    public bool HumanFactorAnalysisVisible
    {
        get => humanFactorAnalysisVisible;
        set => SetValue(ref humanFactorAnalysisVisible, value);
    }
    public string HumanFactorEvidence
    {
        get => humanFactorEvidence;
        set => SetValue(ref humanFactorEvidence, value);
    }
    public string FailureStage
    {
        get => failureStage;
        set => SetValue(ref failureStage, value);
    }
    public string FailureSubStage
    {
        get => failureSubStage;
        set => SetValue(ref failureSubStage, value);
    }
    public string Title
    {
        get => title;
        set => SetValue(ref title, value);
    }
    /// <summary>
    /// The only validation attribute here; while Name is null, empty or whitespace,
    /// EditContext.Validate fails in AddAction and UpdateAction and the dialog stays open.
    /// </summary>
    [Required]
    public string Name
    {
        get => name;
        set => SetValue(ref name, value);
    }
    public EditContext EditContext
    {
        get => editContext;
        set => SetValue(ref editContext, value);
    }
    public bool PerformanceFactorsVisible
    {
        get => performanceFactorsVisible;
        set => SetValue(ref performanceFactorsVisible, value);
    }
    public List<string> PerformanceFactors
    {
        get => performanceFactors;
        set => SetValue(ref performanceFactors, value);
    }
    public List<string> PreventiveActionPrompts
    {
        get => preventiveActionPrompts;
        set => SetValue(ref preventiveActionPrompts, value);
    }
    public bool PreventiveActionPromptsVisible
    {
        get => preventiveActionPromptsVisible;
        set => SetValue(ref preventiveActionPromptsVisible, value);
    }
    public bool PreviousActionsEnabled
    {
        get => previousActionsEnabled;
        set => SetValue(ref previousActionsEnabled, value);
    }
    public bool PreviousActionsVisible
    {
        get => previousActionsVisible;
        set => SetValue(ref previousActionsVisible, value);
    }
    public List<ActionLookupModel> PreviousActions
    {
        get => previousActions;
        set => SetValue(ref previousActions, value);
    }
    public Guid? SelectedPreviousActionId
    {
        get => selectedPreviousActionId;
        set
        {
            // The follow-up runs after every assignment, even an unchanged value, so the
            // new-action fields always match the current selection.
            SetValue(ref selectedPreviousActionId, value);
            OnSelectedPreviousActionChanged();
        }
    }
    public bool NewActionFieldsEnabled
    {
        get => newActionFieldsEnabled;
        set => SetValue(ref newActionFieldsEnabled, value);
    }
    /// <summary>
    /// An empty investigationActionId means "add"; any other value loads that action for editing.
    /// In edit mode no subscriptions are taken and the investigation and root cause ids come from
    /// the loaded action, so the root cause, prompts and previous-action panels stay hidden.
    /// </summary>
    public async Task InitAsync(ModalDialogReference modalDialogReference,
                                Guid cometFactorId,
                                Guid rootCauseId,
                                Guid investigationActionId)
    {
        this.cometFactorId = cometFactorId;
        this.rootCauseId = rootCauseId;
        this.investigationActionId = investigationActionId;
        this.modalDialogReference = modalDialogReference;

        editing = investigationActionId != Guid.Empty;
        if (editing)
        {
            Title = ReviewAndActionResources.EditAction;
            SaveText = CommonResources.SaveChanges;

            // If no action comes back, Name stays unset and the root cause id keeps the value
            // passed in.
            var investigationAction = await investigationActionUiService.GetAction(investigationActionId);

            if (investigationAction is not null)
            {
                Name = investigationAction.ActionEntity.Name;
                // Missing ids on the stored action fall back to Guid.Empty through
                // GetValueOrDefault.
                investigationId = investigationAction.InvestigationId.GetValueOrDefault();
                this.rootCauseId = investigationAction.InvestigationRootCauseId.GetValueOrDefault();
            }
        }
        else
        {
            // Title is set before subscribing because OnNextCometFactors uses it as the heading of
            // its not-found toast.
            Title = ReviewAndActionResources.AddAction;
            SaveText = CommonResources.Add;

            subscriptionSink.Add(investigationCometFactorUiService.CurrentCometFactors.Subscribe(OnNextCometFactors));

            // Suggested actions are requested with the investigation id and root cause code held
            // at this point; the result reaches PreventiveActionPrompts through the subscription
            // on the next line.
            await investigationActionUiService.LoadSuggestedActionsByRootCauseAsync(investigationId, RootCauseCode);
            subscriptionSink.Add(investigationActionUiService.SuggestedActionsByRootCause.Subscribe(OnNextSuggestedActions));

            var previousActions = await investigationActionUiService.GetActionLookupForRootCause(investigationId, rootCauseId);
            // A null lookup becomes an empty list so the Count check below never sees null.
            PreviousActions = previousActions ?? new();

            // With no previous actions the selector is still shown but disabled, e.g. an empty
            // lookup gives Visible true and Enabled false.
            PreviousActionsEnabled = PreviousActions.Count != 0;
            PreviousActionsVisible = true;
            RootCauseVisible = true;
            PreventiveActionPromptsVisible = true;
        }
    }
    public void Dispose()
    {
        // Disposing the composite releases every subscription taken while adding; in edit mode it
        // holds none.
        subscriptionSink.Dispose();
    }
    /// <summary>
    /// Runs on each comet factor list pushed by the service: it picks the factor matching
    /// cometFactorId, then that factor's root cause matching rootCauseId, and copies their details
    /// into the form.
    /// </summary>
    public void OnNextCometFactors(List<Model.InvestigationCometFactor.InvestigationCometFactorNavModel> value)
    {
        var cometFactor = value.FirstOrDefault(cf => cf.InvestigationCometFactorId == cometFactorId);
        var rootCause = cometFactor?.InvestigationRootCauses
                                    .FirstOrDefault(rc => rc.InvestigationRootCauseId == rootCauseId);
        // A missing factor and a missing root cause both end here; the error toast is shown and
        // fields filled by an earlier push are left as they were.
        if (rootCause is null)
        {
            toastUiService.ShowError(Title, ReviewAndActionResources.RootCauseNotFound);
            return;
        }

        investigationId = cometFactor.InvestigationId;

        RootCauseCode = rootCause.RootCause;
        RootCauseText = rootCause.RootMap.RootCause;
        RootCauseJustification = rootCause.Details;

        // All three must hold: the factor is flagged as a human factor, the HumanFactors setting
        // is on, and a failure stage is identified; e.g. a human factor with an empty stage keeps
        // the panel hidden and the evidence empty.
        HumanFactorAnalysisVisible = cometFactor.IsHumanFactor is true &&
                                     cometSettings.CurrentValue.HumanFactors &&
                                     !string.IsNullOrEmpty(cometFactor.FailureStageIdentification);
        HumanFactorEvidence = HumanFactorAnalysisVisible ?
            cometFactor.FailureStageDecisionLogic : string.Empty;
        FailureStage = cometFactor.FailureStageIdentificationDesc;
        FailureSubStage = cometFactor.FailureSubStageIdentificationDesc;

        // Each major performance factor contributes its description, in the order given.
        PerformanceFactors = cometFactor.MajorPifs.Select(pf => pf.PerformanceFactor.PerformanceFactorDescription).ToList();

        // Reads the field just assigned through the setter, so the panel shows only when at least
        // one description was produced.
        PerformanceFactorsVisible = performanceFactors.Count != 0;
    }
    public void OnNextSuggestedActions(List<Model.Models.SuggestedAction.SuggestedActionModel> suggestedActions)
    {
        // Replaces the prompt list wholesale on every push, with the description of each suggested
        // action.
        PreventiveActionPrompts = suggestedActions.Select(x => x.Description).ToList();
    }
    private void OnSelectedPreviousActionChanged()
    {
        // Picking a previous action disables the new-action fields; clearing the selection to null
        // enables them again.
        NewActionFieldsEnabled = !SelectedPreviousActionId.HasValue;
    }
    public Task Save()
    {
        return editing ? UpdateAction() : AddAction();
    }
    private async Task AddAction()
    {
        // Linking an existing action skips validation, so Name is not required on this path.
        if (SelectedPreviousActionId.HasValue)
        {
            await investigationCometFactorUiService.AddActionToRootCause(rootCauseId, SelectedPreviousActionId.Value);

            modalDialogReference.Close(ModalDialogResult.Ok());
        }
        else if (EditContext.Validate())
        {
            // Reached only when validation passes; on failure nothing is saved and the dialog
            // stays open for correction.
            var newAction = new InvestigationActionUpdateModel
            {

                Action = Name,
                InvestigationId = investigationId,
                InvestigationRootCauseId = rootCauseId
            };

            await investigationCometFactorUiService.AddRootCauseAction(newAction);
            modalDialogReference.Close(ModalDialogResult.Ok());

        }
    }
    private async Task UpdateAction()
    {
        if (EditContext.Validate())
        {
            // Unlike the add model, this one carries investigationActionId to identify the action
            // being changed.
            var updatedAction = new InvestigationActionUpdateModel
            {
                Action = Name,
                InvestigationActionId = investigationActionId,
                InvestigationId = investigationId,
                InvestigationRootCauseId = rootCauseId
            };

            await investigationCometFactorUiService.UpdateRootCauseAction(updatedAction);

            modalDialogReference.Close(ModalDialogResult.Ok());
        }
    }
}
