/*
 * View model for a dialog that creates a new action: it loads the user list, validates the form
 * model through an EditContext, posts the model, reports the outcome with a toast and closes the
 * dialog. InitAsync must run before AddAction, because AddAction closes the dialog reference
 * stored there. Property setters go through SetValue so that bound components can react to
 * changes.
 */
using Comet.Application.ActionTracker.Services.Interfaces;
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Model.Action;
using Comet.Model.User;
using Comet.Services.Interface;
using Comet.Services.Interfaces;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System.ComponentModel.DataAnnotations;

namespace Comet.Application.ActionTracker.BasicActionDialog;

public class BasicActionModalViewModel : ViewModelBase
{
    private readonly IActionEntityUiService actionEntityUiService;

    private readonly IActionEntityRestService actionEntityRestService;

    private readonly IToastUiService toastUiService;

    private ModalDialogReference dialog;

    private List<UserModel> users;

    private ActionUpdateModel createModel;

    public BasicActionModalViewModel(
        IActionEntityUiService actionEntityUiService,
        IActionEntityRestService actionEntityRestService,
        IToastUiService toastUiService)
    {
        this.actionEntityUiService = actionEntityUiService;
        this.actionEntityRestService = actionEntityRestService;
        this.toastUiService = toastUiService;
        CreateModel = new ActionUpdateModel();
        // The EditContext wraps this specific instance, so replacing CreateModel later leaves
        // validation pointed at the original object.
        EditContext = new EditContext(CreateModel);
    }

    public ActionUpdateModel CreateModel
    {
        get => createModel;
        set => SetValue(ref createModel, value);

    }
    public List<UserModel> Users
    {
        get => users;
        set => SetValue(ref users, value);
    }
    public EditContext EditContext { get; set; }

    public async Task InitAsync(ModalDialogReference dialog)
    {
        this.dialog = dialog;
        Users = await actionEntityUiService.GetUsers();
    }

    public async Task AddAction()
    {
        // When validation fails, nothing is posted and the dialog stays open.
        var valid = EditContext.Validate();
        if (valid)
        {
            CreateModel.Status = "OPE";
            var postResult = await actionEntityRestService.PostAsync(CreateModel);
            // A null result counts as failure, and the shared action list is reloaded only on
            // success.
            if (postResult != null)
            {
                toastUiService.ShowSuccess("Success", "Action has been created");
                await actionEntityUiService.LoadActionEntities();
            }
            else
            {
                toastUiService.ShowError("Warning",
                    "We could not create an action at this time. Please try again or contact your COMET Admin if the issue persists.");
            }

            // Once input was valid, the dialog closes after both success and failure.
            dialog.Close();
        }
    }

}
