/*
 * View model for a modal dialog that creates a role, clones one role's permissions into a new
 * role, or merges two roles' permissions into one new role. InitAsync must run first: it stores
 * the dialog reference and mode, subscribes to the role service's UserRoles stream, sets the
 * header and loads the roles. HandleSubmit picks the operation from Mode and then closes the
 * dialog. Clone and merge copy permissions onto CreateModel before passing it to the service's
 * create call.
 */
using Blazored.LocalStorage;
using Comet.DialogSystem;
using Comet.Model.Models.Role;
using Microsoft.AspNetCore.Components.Forms;
using Comet.Common.Exceptions;
using System.Reactive.Disposables;
using Comet.Shared.Abstractions;
using Comet.Services.Interface;
using System.Reactive.Linq;
namespace Comet.Application.Administration.Roles.RoleDialog;

public class RoleModalViewModel : ViewModelBase
{
    /// <summary>
    /// Holds the UserRoles subscription made in InitAsync until Dispose; each InitAsync call adds
    /// another one.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private readonly IRoleUiService roleUiService;
    private readonly ICometModalUiService cometModalUiService;
    private ModalDialogReference dialog;
    private RoleModel createModel;
    private RoleModalMode mode;
    private List<RoleModel> userRoles;
    private Guid? roleA;
    private Guid? roleB;
    private bool isLoading;
    private string headerString;

    public RoleModalViewModel(
        IRoleUiService roleUiService,
        ICometModalUiService cometModalUiService
    )
    {
        this.roleUiService = roleUiService;
        this.cometModalUiService = cometModalUiService;

        HeaderString = string.Empty;
        CreateModel = new RoleModel();
        // The EditContext is bound to this first CreateModel instance; assigning a new CreateModel
        // later does not rebind it.
        EditContext = new EditContext(CreateModel);
    }

    public RoleModel CreateModel
    {
        get => createModel; set => SetValue(ref createModel, value);
    }

    public RoleModalMode Mode
    {
        get => mode;
        set => SetValue(ref mode, value, false);
    }

    public List<RoleModel> UserRoles
    {
        get => userRoles; set => SetValue(ref userRoles, value);
    }

    /// <summary>
    /// Source role for clone and first role for merge; it must match a RoleId in UserRoles.
    /// </summary>
    public Guid? PrimaryRoleId
    {
        get => roleA; set => SetValue(ref roleA, value);
    }

    public Guid? SecondaryRoleId
    {
        get => roleB; set => SetValue(ref roleB, value);
    }

    public EditContext EditContext { get; set; }

    public bool IsLoading
    {
        get => isLoading;
        set => SetValue(ref isLoading, value, false);
    }

    public string HeaderString
    {
        get => headerString;
        set => SetValue(ref headerString, value, false);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync(ModalDialogReference dialog, RoleModalMode mode)
    {
        IsLoading = true;
        this.dialog = dialog;
        this.Mode = mode;
        // Subscribing before the fetch means later pushes from the service also replace UserRoles.
        subscriptionSink.Add(this.roleUiService.UserRoles.Subscribe(OnNextUserRoles));
        SetHeaderString();
        await this.GetRoles();
        // IsLoading stays true when no roles came back; OnNextUserRoles replaces the list but
        // never changes IsLoading.
        IsLoading = !UserRoles.Any();
    }

    private async Task GetRoles()
    {
        UserRoles = await roleUiService.GetUserRolesAsync();
    }

    private void SetHeaderString()
    {
        if (Mode == RoleModalMode.Create)
        {
            HeaderString = "Create Role";
        } else if(Mode == RoleModalMode.Clone)
        {
            HeaderString = "Clone Role";
        } else if(Mode == RoleModalMode.Merge)
        {
            HeaderString = "Merge Roles";
        } else
        {
            // Any other mode makes InitAsync fail here, before roles are loaded.
            throw new CometException("Invalid Mode provided.");
        }

    }

    public async Task HandleSubmit()
    {
        if(Mode == RoleModalMode.Create)
        {
            await CreateRoleAsync();
        } else if(Mode == RoleModalMode.Clone)
        {
            await CloneRoleAsync();
        } else
        {
            // Every mode that is not Create or Clone is handled as a merge.
            await MergeRoles();
        }

        // The dialog closes only after the operation completes; if it throws, the dialog stays
        // open.
        dialog.Close();
        
    }

    public async Task CreateRoleAsync()
    {
        await roleUiService.CreateRoleAsync(CreateModel);
    }

    public async Task CloneRoleAsync()
    {
        // First throws if no role matches PrimaryRoleId, so nothing is created.
        RoleModel primaryRole = UserRoles.First(x => x.RoleId == PrimaryRoleId);
        // Only these five permissions are copied; all other fields of CreateModel keep what the
        // form entered.
        CreateModel.InvestigatePermission = primaryRole.InvestigatePermission;
        CreateModel.AssuredPermission = primaryRole.AssuredPermission;
        CreateModel.ActionTrackerPermission = primaryRole.ActionTrackerPermission;
        CreateModel.IncidentManagementPermission = primaryRole.IncidentManagementPermission;
        CreateModel.ExpertExtensionPermission = primaryRole.ExpertExtensionPermission;
        await CreateRoleAsync();
    }

    public async Task MergeRoles()
    {
        RoleModel primaryRole = UserRoles.First(x => x.RoleId == PrimaryRoleId);
        RoleModel secondaryRole = UserRoles.First(x => x.RoleId == SecondaryRoleId);

        // Only editable roles among the two selected are queued for deletion. They are collected
        // before the create call. For example, if the secondary role is not editable, only the
        // primary's id is listed.
        List<Guid> rolesToDelete = UserRoles.Where(x => x.IsEditable &&
            (x.RoleId == primaryRole.RoleId || x.RoleId == secondaryRole.RoleId))
            .Select(x => x.RoleId).ToList();


        // Each permission is the bitwise OR of both sources, so the merged role gets everything
        // either role had; for numeric flag values, 5 | 3 gives 7.
        CreateModel.InvestigatePermission = primaryRole.InvestigatePermission | secondaryRole.InvestigatePermission;
        CreateModel.AssuredPermission = primaryRole.AssuredPermission | secondaryRole.AssuredPermission;
        CreateModel.ActionTrackerPermission = primaryRole.ActionTrackerPermission | secondaryRole.ActionTrackerPermission;
        CreateModel.IncidentManagementPermission = primaryRole.IncidentManagementPermission | secondaryRole.IncidentManagementPermission;
        CreateModel.ExpertExtensionPermission = primaryRole.ExpertExtensionPermission | secondaryRole.ExpertExtensionPermission;
        await CreateRoleAsync();

        // The user is asked only if an editable source exists. Declining leaves the originals
        // beside the new merged role.
        if (rolesToDelete.Any())
        {
            if (await cometModalUiService.ConfirmYesNoAsync("Delete Original Roles", "Do you want to delete the roles that this merged role is based on? (Default roles will not be deleted)."))
            {
                await roleUiService.DeleteRolesAsync(rolesToDelete);
            }
        }


    }

    /// <summary>
    /// Replaces the whole list each time the service pushes one.
    /// </summary>
    private void OnNextUserRoles(List<RoleModel> userRoles)
    {
        this.UserRoles = userRoles;
    }
}
