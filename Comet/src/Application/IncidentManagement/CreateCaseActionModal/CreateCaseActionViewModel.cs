/*
 * Holds the state of the create-action form. The constructor builds an empty CaseActionUpdateModel
 * and an EditContext bound to it. InitAsync must run before AddCaseAction, since it stores the
 * dialog and case id, loads Users and sets IsInitialised. AddCaseAction validates, saves with the
 * stored case id and, on a non-null response, resets the form, shows a toast, reloads the case's
 * action tracker and closes the dialog.
 */
using Comet.Common.Enums;
using Comet.DialogSystem;
using Comet.Model.Models.CaseAction;
using Comet.Model.User;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.IncidentManagement.CreateCaseActionModal;

public class CreateCaseActionViewModel : ViewModelBase
{
    #region Constructors

    public CreateCaseActionViewModel(ICaseActionUiService caseActionUiService, IToastUiService toastUiService)
    {
        this.caseActionUiService = caseActionUiService;
        CreateCaseAction = new CaseActionUpdateModel();
        // The EditContext must wrap the same instance as CreateCaseAction; whenever one is
        // replaced the other is too.
        EditContext = new EditContext(CreateCaseAction);
        this.toastUiService = toastUiService;
    }

    #endregion

    #region Fields

    private readonly ICaseActionUiService caseActionUiService;

    private readonly Comet.Services.Interface.IToastUiService toastUiService;

    private CaseActionUpdateModel createCaseAction;

    private List<UserModel> users;

    private EditContext editContext;

    private ModalDialogReference dialog;

    private Guid caseId;

    private bool isInitialised;

    #endregion

    #region Properties

    public CaseActionUpdateModel CreateCaseAction
    {
        get => createCaseAction;
        set => SetValue(ref createCaseAction, value);
    }

    public EditContext EditContext
    {
        get => editContext;
        set => SetValue(ref editContext, value);
    }

    public bool IsInitialised
    {
        get => isInitialised;
        set => SetValue(ref isInitialised, value, false);
    }

    public List<UserModel> Users
    {
        get => users;
        set => SetValue(ref users, value);
    }

    #endregion

    #region Methods

    public async Task InitAsync(ModalDialogReference dialog, Guid caseId)
    {
        this.dialog = dialog;
        this.caseId = caseId;
        Users = await caseActionUiService.GetAllUsers();
        IsInitialised = true;
    }

    public async Task AddCaseAction()
    {
        // If validation fails, nothing is saved and the dialog stays open.
        if (EditContext.Validate())
        {
            // Hiding the form swaps in the spinner while the save runs. The finally block sets this
            // back to true, so a failed save shows the form again and the dialog can retry or close.
            IsInitialised = false;
            try
            {
                // The case id comes from InitAsync rather than from the form fields.
                CreateCaseAction.CaseId = caseId;
                var response = await caseActionUiService.CreateActionAsync(CreateCaseAction);
                // A null response keeps the entered values and leaves the dialog open, with no
                // toast.
                if (response != null)
                {
                    // A fresh model and EditContext clear the form and its validation state.
                    CreateCaseAction = new CaseActionUpdateModel();
                    EditContext = new EditContext(CreateCaseAction);
                    toastUiService.ShowToast("Action Created", "The action has been successfully created",
                        ToastEnum.ToastStyle.Success);
                    // The tracker is reloaded before closing, so it is refreshed as the dialog
                    // goes.
                    await caseActionUiService.LoadCaseActionsTracker(caseId);
                    dialog.Close();
                }
            }
            finally
            {
                IsInitialised = true;
            }
        }
    }

    #endregion
}
