/*
 * Backs the add/edit group dialog. InitAsync picks the mode from the id, where an empty Guid means
 * add. In edit mode it loads the existing group and then rebuilds the EditContext around whichever
 * Group instance is current. Save sends the work to CreateGroup or UpdateGroup. Each of those
 * validates first, calls the group service, and closes the dialog only when validation passes.
 * InitAsync has to run before either save path, because it stores the dialog reference they close.
 */
using Comet.Common;
using Comet.Shared.Abstractions;
using Comet.Common.Settings;
using Comet.DialogSystem;
using Comet.Model.Group;
using Comet.Services;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Administration.Groups;

public class GroupsModalViewModel : ViewModelBase
{
    private readonly IGroupUiService groupUiService;
    private readonly IOptionsMonitor<CometSettings> cometSettings;

    private GroupUpdateModel group;
    private EditContext editGroupContext;
    private ModalDialogReference modalDialogReference;
    private string title;
    private Guid groupId;
    private bool isEdit;
    private string groupName;
    private string emailAddress;
    private bool usingApi;

    public GroupsModalViewModel(IGroupUiService groupUiService, IOptionsMonitor<CometSettings> cometSettings)
    {
        this.groupUiService = groupUiService;
        this.cometSettings = cometSettings;

        // An empty model and context are created up front so the form can bind before InitAsync
        // runs.
        group = new();
        EditGroupContext = new EditContext(group);
        Title = "Add Group";
    }

    public GroupUpdateModel Group
    {
        get => group;
        set => SetValue(ref group, value);
    }

    public EditContext EditGroupContext
    {
        get => editGroupContext;
        set => SetValue(ref editGroupContext, value);
    }

    public string Title
    {
        get => title;
        set => SetValue(ref title, value);
    }

    public Guid GroupId
    {
        get => groupId;
        set => SetValue(ref groupId, value);
    }

    public bool IsEdit
    {
        get => isEdit;
        set => SetValue(ref isEdit, value);
    }

    public string GroupName
    {
        get => groupName;
        set => SetValue(ref groupName, value);
    }

    public string EmailAddress
    {
        get => emailAddress;
        set => SetValue(ref emailAddress, value);
    }

    public async Task InitAsync(Guid groupId, ModalDialogReference modalDialogReference)
    {
        this.groupId = groupId;
        this.modalDialogReference = modalDialogReference;

        // This writes the field directly rather than through SetValue.
        isEdit = groupId != Guid.Empty;

        if (IsEdit)
        {
            // In add mode Group stays the empty instance made in the constructor.
            Group = await groupUiService.GetGroupById(groupId);
            Title = "Edit Group";
        }

        GroupName = Group.Name;
        EmailAddress = Group.EmailAddress;

        // Rebuilt because Group may now be a different instance, and the old context would keep
        // validating the previous model.
        EditGroupContext = new EditContext(Group);
    }

    public async Task Save()
    {
        if (!IsEdit)
        {
            await CreateGroup();
        }
        else
        {
            await UpdateGroup();
        }
    }

    public async Task CreateGroup()
    {
        // On failed validation nothing is sent and the dialog stays open, so the validation
        // messages can show.
        if (EditGroupContext.Validate())
        {
            await groupUiService.CreateGroup(Group);

            modalDialogReference.Close();
        }
    }

    public async Task UpdateGroup()
    {
        if (EditGroupContext.Validate())
        {
            // GroupId is the id stored by InitAsync.
            await groupUiService.UpdateGroup(GroupId, Group);

            modalDialogReference.Close();
        }
    }
}
