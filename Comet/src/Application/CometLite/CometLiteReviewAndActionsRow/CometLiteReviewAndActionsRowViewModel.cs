namespace Comet.Application.CometLite.CometLiteReviewAndActionsRow;

using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Model.InvestigationRootCause;
using Microsoft.AspNetCore.Components.Forms;
using System.Collections.Generic;
using System.Linq;
using Comet.Model.InvestigationAction;
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;
using Comet.UiServices.Interface;
using System.Threading.Tasks;

/// <summary>
/// View model for one root cause row. It keeps the confirmed evidence text apart from the editable
/// form copy so that cancelling can restore it.
/// </summary>
public class CometLiteReviewAndActionsRowViewModel : ViewModelBase
{
    private readonly ICometModalUiService modalUiService;
    private readonly IRootCauseUiService rootCauseUiService;

    public CometLiteReviewAndActionsRowViewModel(
        ICometModalUiService modalUiService, 
        IRootCauseUiService rootCauseUiService)
    {
        this.modalUiService = modalUiService;
        this.rootCauseUiService = rootCauseUiService;
    }

    public EditContext EditContext { get; private set; }

    private List<InvestigationRootCauseModel> rootCauses;
    public List<InvestigationRootCauseModel> RootCauses
    {
        get => rootCauses;

        set => SetValue(ref rootCauses, value, raisePropertyChanged: true);
    }

    private InvestigationRootCauseModel rootCause;
    public InvestigationRootCauseModel RootCause
    {
        get => rootCause;

        set => SetValue(ref rootCause, value);
    }

    private List<InvestigationActionModel> actions;
    public List<InvestigationActionModel> Actions
    {
        get => actions;

        set => SetValue(ref actions, value, raisePropertyChanged: true);
    }

    private bool editingDescription;
    /// <summary>
    /// Determines if the details text is shown in an editable form
    /// </summary>
    public bool EditingDescription
    {
        get => editingDescription;

        set => SetValue(ref editingDescription, value);
    }

    private bool hasActions;
    public bool HasActions
    {
        get => hasActions;

        set => SetValue(ref hasActions, value);
    }

    private string category;
    public string Category
    {
        get => category;

        set => SetValue(ref category, value);
    }

    private string code;
    public string Code
    {
        get => code;

        set => SetValue(ref code, value);
    }

    private string rootCauseDescription;
    public string RootCauseDescription
    {
        get => rootCauseDescription;

        set => SetValue(ref rootCauseDescription, value);
    }

    private string rootCauseDetails;
    /// <summary>
    /// Set from the RootCause details, changes only when the 
    /// user confirms the change via the edit form
    /// </summary>
    public string RootCauseDetails
    {
        get => rootCauseDetails;

        set => SetValue(ref rootCauseDetails, value);
    }

    private string details;
    /// <summary>
    /// Form fields bound to the edit field, doesn't update the 
    /// RootCauseDetails until the user confirms the change.
    /// </summary>
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredErrorDetailsRootCause), ErrorMessageResourceType = typeof(ValidationMessages))]
    public string Details
    {
        get => details;

        set => SetValue(ref details, value);
    }

    private int actionCount;
    /// <summary>
    /// The number of preventative action associated with this root cause
    /// </summary>
    public int ActionCount
    {
        get => actionCount;

        set => SetValue(ref actionCount, value);
    }

    /// <summary>
    /// For toggling the multiline input's attribute, enabling it to begin with 5 rows.
    /// </summary>
    public Dictionary<string, object> MultilineHtmlAttributes = new Dictionary<string, object>()
    {
        { "rows", "5"}
    };

    private bool isInvestigationEdit;
    public bool IsInvestigationEditable
    {
        get => isInvestigationEdit;

        set => SetValue(ref isInvestigationEdit, value);
    }

    public void Init(InvestigationRootCauseModel rootCause, bool isInvestigationEditable)
    {
        // The EditContext wraps this view model, so validation reads the Required attribute on
        // Details. It is created only here, and Refresh keeps the same context.
        EditContext = new EditContext(this);
        IsInvestigationEditable = isInvestigationEditable;

        SetState(rootCause);
    }

    public void Refresh(InvestigationRootCauseModel rootCause)
    {
        SetState(rootCause);
    }

    public async Task ShowAddPreventativeActionsModal()
    {
        // RootCause is set by Init, so this method must not run before Init.
        await this.modalUiService.ShowPreventativeActionModal(RootCause.InvestigationCometFactorId, RootCause.InvestigationRootCauseId);
    }

    public void EditDescription()
    {
        EditingDescription = true;
    }

    public async Task SaveDescription()
    {
        // When validation fails, edit mode stays on and nothing is saved or trimmed.
        if (!EditContext.Validate())
        {
            return;
        }
        // Details is trimmed only after validation, so whitespace-only text such as "  " passes
        // Required and is saved as an empty string.
        Details = Details.Trim();

        // set state for viewing and saving the updated model
        RootCauseDetails = Details;
        // The shared model is changed before the update call, so if the update fails the row still
        // shows the new text.
        RootCause.Details = Details;
        await rootCauseUiService.UpdateRootCauseAsync(RootCause);

        // turn off edit mode
        EditingDescription = false;
    }

    public void CancelEditDescription()
    {
        EditingDescription = false;
        // This discards unsaved edits by restoring the last confirmed text.
        Details = RootCauseDetails;
    }

    /// <summary>
    /// Refresh also calls this, so a parameter update while editing overwrites Details and any
    /// unsaved edit is lost.
    /// </summary>
    private void SetState(InvestigationRootCauseModel rootCause)
    {
        this.RootCause = rootCause;

        this.Category = rootCause.Category;

        // display properties with validation
        this.Code = rootCause.RootCause;
        RootCauseDetails = rootCause.Details;
        RootCauseDescription = RootCause.Description;

        // details model, toggles viewing and editing
        this.Details = rootCause.Details;

        HasActions = rootCause.HasActions;

        // preventative actions are a list in the model, only count here 
        ActionCount = rootCause.InvestigationActions?.Any() == true ? rootCause.InvestigationActions.Count : 0; 

    }
}
