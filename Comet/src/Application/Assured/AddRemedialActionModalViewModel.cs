/*
 * Drives a modal that adds a remedial action to one audit finding. InitAsync stores the dialog and
 * finding id and loads the user list. AddAction then validates the bound model and sends it tagged
 * with that finding id. On success it refreshes the shared audit state, resets the form and closes
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components.Forms;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.Models.AssuredAction;
using Comet.Services.Interface;
using Comet.Model.User;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured;

public class AddRemedialActionModalViewModel : ViewModelBase
{
    private readonly IFindingUiService findingUiService;
    private readonly IAuditStateUiService auditStateUiService;
    /// <summary>
    /// Both this and dialog are set by InitAsync and read by AddAction, so AddAction relies on
    /// InitAsync having run first.
    /// </summary>
    private Guid findingId;
    private ModalDialogReference dialog;

    public AddRemedialActionModalViewModel(
        IFindingUiService findingUiService,
        IAuditStateUiService auditStateUiService
    )
    {
        this.findingUiService = findingUiService;
        this.auditStateUiService = auditStateUiService;

        CreateModel = new AssuredActionUpdateModel();
        // The EditContext is bound to this exact model instance, which is why the constructor and
        // AddAction always replace the two together.
        EditContext = new EditContext(CreateModel);
    }

    public AssuredActionUpdateModel CreateModel
    {
        get => createModel;
        set => SetValue(ref createModel, value, true);
    }
    private AssuredActionUpdateModel createModel;



    public EditContext EditContext
    {
        get => editContext;
        set => SetValue(ref editContext, value, true);
    }
    private EditContext editContext;

    public IEnumerable<UserModel> Users
    {
        get => users;
        set => SetValue(ref users, value, true);
    }
    private IEnumerable<UserModel> users;

    public bool IsInitialised
    {
        get => isInitialised;
        set => SetValue(ref isInitialised, value);
    }
    private bool isInitialised;

    public async void InitAsync(ModalDialogReference dialog, Guid findingId)
    {
        this.findingId = findingId;
        this.dialog = dialog;

        await GetUsers();

        IsInitialised = true;
    }

    public async Task GetUsers()
    {
        Users = await findingUiService.GetAllUsers();
    }

    public async Task AddAction()
    {
        if (EditContext.Validate())
        {
            IsInitialised = false;
            CreateModel.AuditSectionQuestionFindingId = findingId;
            
            // A non-null result counts as success; a null result leaves the dialog open with the
            // entered values still in CreateModel.
            if (await findingUiService.AddRemedialAction(CreateModel) != null)
            {
                await auditStateUiService.RefreshAuditAsync();
                // A fresh model and a context built on it clear both the form values and their
                // validation state for the next use.
                CreateModel = new AssuredActionUpdateModel();
                EditContext = new EditContext(CreateModel);
                dialog.Close();
            }
        }
    }
}
