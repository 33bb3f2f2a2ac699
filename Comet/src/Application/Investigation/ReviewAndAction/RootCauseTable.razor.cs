/*
 * View model for the table of root causes under a comet factor, with their justifications and
 * actions. Justification edits are written into the row's model and persisted, and both add and
 * edit open the root cause action modal. Deletes ask for confirmation first, worded as remove or
 * delete depending on whether other root causes share the action. Error helpers flag rows lacking
 * a justification or actions, while the text helpers suppress prompts in read-only mode.
 */
using Comet.Common.Extensions;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using CommonResources = Comet.Resources.Common.Common;
using ReviewAndActionResources = Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction;

namespace Comet.Application.Investigation.ReviewAndAction;

public class RootCauseTableViewModel(IInvestigationCometFactorUiService cometFactorUiService,
                                     ICometModalUiService cometModalUiService,
                                     IInvestigationCometFactorUiService investigationCometFactorUiService) : ViewModelBase
{
    [Parameter]
    public List<ReviewAndActionViewModel.RootCauseRow> RootCauses { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    public void ParametersSet()
    {

    }
    public void JustificationIsEditing(ReviewAndActionViewModel.RootCauseRow rootCause, bool value)
    {
        rootCause.IsEditing = value;
    }
    /// <summary>
    /// The new text is stored on the row's model before the whole model is sent to UpdateRootCause.
    /// </summary>
    public Task JustificationChanged(ReviewAndActionViewModel.RootCauseRow rootCause, string value)
    {
        rootCause.Model.Details = value;
        return cometFactorUiService.UpdateRootCause(rootCause.Model);
    }
    /// <summary>
    /// Unlike GetJustification, this does not look at ReadOnly: an empty justification counts as an
    /// error whenever the row is not being edited.
    /// </summary>
    public bool HasJustificationError(ReviewAndActionViewModel.RootCauseRow rootCause)
    {
        return !rootCause.IsEditing && string.IsNullOrEmpty(rootCause.Justification);
    }

    /// <summary>
    /// Three cases in order: an existing justification wins; otherwise an editable row not being
    /// edited shows the please-provide prompt; otherwise, read-only or while editing, an empty
    /// string.
    /// </summary>
    public string GetJustification(ReviewAndActionViewModel.RootCauseRow rootCause)
    {
        if (!string.IsNullOrEmpty(rootCause.Justification))
        {
            return rootCause.Justification;
        }
        else if (!ReadOnly && !rootCause.IsEditing)
        {
            return ReviewAndActionResources.PleaseProvideJustification;
        }
        else
        {
            return string.Empty;
            
        }
    }
    public bool HasActionError(ReviewAndActionViewModel.RootCauseRow rootCause)
    {
        return !rootCause.HasActions;
    }
    /// <summary>
    /// The add-action prompt appears only for editable rows with no actions; read-only rows get an
    /// empty string.
    /// </summary>
    public string GetActionError(ReviewAndActionViewModel.RootCauseRow rootCause)
    {
        if (!ReadOnly && !rootCause.HasActions)
        {
            return ReviewAndActionResources.PleaseAddAction;
        }
        else
        {
            return string.Empty;
        }
    }
    public Task AddAction(ReviewAndActionViewModel.RootCauseRow rootCause)
    {
        return cometModalUiService.ShowRootCauseActionModal(rootCause.CometFactorId, rootCause.Id);
    }
    public List<ReviewAndActionViewModel.ActionRow> GetActions(ReviewAndActionViewModel.RootCauseRow rootCause)
    {
        return rootCause.Actions;
    }
    /// <summary>
    /// The owning row is the first one whose Actions list contains this action; if none does,
    /// nothing is asked or deleted.
    /// </summary>
    public async Task DeleteAction(ReviewAndActionViewModel.ActionRow action)
    {
        var actionSharedByRootCauses = investigationCometFactorUiService.ActionIsSharedByRootCauses(action.Model);
        var rootCause = RootCauses.FirstOrDefault(rc => rc.Actions.Contains(action));

        if (rootCause is null)
        {
            return;
        }

        var confirmText = actionSharedByRootCauses ?
            ReviewAndActionResources.RemoveAction :
            ReviewAndActionResources.DeleteAction;

        // Action names are truncated to 50 characters with ellipses, and the remove message also
        // names the root cause code.
        var message = actionSharedByRootCauses ?
            string.Format(ReviewAndActionResources.RemoveActionMes, action.Name.Truncate(50, addEllipses: true), rootCause.Code) :
            string.Format(ReviewAndActionResources.DeleteActionMes, action.Name.Truncate(50, addEllipses: true));

        var positiveText = actionSharedByRootCauses ? CommonResources.Remove : CommonResources.Delete;

        var wasOkayed = await cometModalUiService.ConfirmYesNoAsync(confirmText, message, positiveText, CommonResources.Cancel);

        // Deletion happens only on a positive answer; cancelling leaves the action untouched.
        if (wasOkayed)
        {
            await investigationCometFactorUiService.DeleteAction(action.Id, rootCause.Id);
        }
    }
    public Task EditAction(ReviewAndActionViewModel.ActionRow action)
    {
        // Only the action id is passed, whereas AddAction passes the comet factor and root cause
        // ids.
        return cometModalUiService.ShowRootCauseActionModal(action.Id);
    }
}
