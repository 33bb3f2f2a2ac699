/*
 * Keeps the state behind the role administration page, which is a list of roles, the selected
 * role's permissions and which module panels are enabled, expanded or deletable. The selection is
 * not set directly. HandleRoleChanged asks the role service to load a role, and the service's
 * CurrentRoleModel stream then drives OnNextCurrentRoleModel, which fills or clears the selection.
 * InitAsync must run first, because it loads the roles and opens both subscriptions; Dispose
 * releases them. The module Enabled flags are recomputed from the current configuration and the
 * selection each time the selection changes.
 */
using Comet.Common.Constants;
using Comet.Common.Permissions;
using Comet.Common.Settings;
using Comet.Helpers;
using Comet.Model.Models.Role;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Options;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Comet.Application.Administration.Roles.RoleDialog;

namespace Comet.Application.Administration.Roles;

public class RolesViewModel : ViewModelBase
{
    private readonly IRoleUiService rolesUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IOptionsMonitor<CometSettings> config;

    private List<RoleModel> userRoles;
    private SelectedRoleModel selectedRoleModel;
    private bool hasLoaded;
    private bool investigateEnabled;
    private bool investigateExpanded;
    private bool assuredEnabled;
    private bool assuredExpanded;
    private bool actionTrackerEnabled;
    private bool actionTrackerExpanded;
    private bool incidentManagementEnabled;
    private bool incidentManagementExpanded;
    private bool expertExtensionsEnabled;
    private bool expertExtensionsExpanded;
    private bool deleteDisabled;
    private string newRoleName;

    /// <summary>
    /// Holds both service subscriptions made in InitAsync, so that one Dispose call detaches them
    /// together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    public RolesViewModel(IRoleUiService rolesUiService, ICometModalUiService cometModalUiService, IOptionsMonitor<CometSettings> config)
    {
        this.rolesUiService = rolesUiService;
        this.cometModalUiService = cometModalUiService;
        this.config = config;

        // SelectedRoleModel is still null here, so every Enabled flag starts out false until a
        // role is selected.
        SetModuleEnabledBools();
    }

    public List<RoleModel> UserRoles
    {
        get => userRoles;
        set => SetValue(ref userRoles, value);
    }

    public SelectedRoleModel SelectedRoleModel
    {
        get => selectedRoleModel;
        set => SetValue(ref selectedRoleModel, value);
    }

    public bool HasLoaded
    {
        get => hasLoaded;
        set => SetValue(ref hasLoaded, value, false);
    }

    public bool InvestigateEnabled
    {
        get => investigateEnabled;
        set => SetValue(ref investigateEnabled, value, false);
    }

    public bool InvestigateExpanded
    {
        get => investigateExpanded;
        set => SetValue(ref investigateExpanded, value, false);
    }

    public bool AssuredEnabled
    {
        get => assuredEnabled;
        set => SetValue(ref assuredEnabled, value, false);
    }

    public bool AssuredExpanded
    {
        get => assuredExpanded;
        set => SetValue(ref assuredExpanded, value, false);
    }

    public bool ActionTrackerEnabled
    {
        get => actionTrackerEnabled;
        set => SetValue(ref actionTrackerEnabled, value, false);
    }

    public bool ActionTrackerExpanded
    {
        get => actionTrackerExpanded;
        set => SetValue(ref actionTrackerExpanded, value, false);
    }

    public bool IncidentManagementEnabled
    {
        get => incidentManagementEnabled;
        set => SetValue(ref incidentManagementEnabled, value, false);
    }

    public bool IncidentManagementExpanded
    {
        get => incidentManagementExpanded;
        set => SetValue(ref incidentManagementExpanded, value, false);
    }

    public bool ExpertExtensionsEnabled
    {
        get => expertExtensionsEnabled;
        set => SetValue(ref expertExtensionsEnabled, value, false);
    }

    public bool ExpertExtensionsExpanded
    {
        get => expertExtensionsExpanded;
        set => SetValue(ref expertExtensionsExpanded, value, false);
    }

    public bool DeleteDisabled
    {
        get => deleteDisabled;
        set => SetValue(ref deleteDisabled, value, false);
    }

    public string NewRoleName
    {
        get => newRoleName;
        set => SetValue(ref newRoleName, value, false);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync()
    {
        // The roles are loaded before the subscriptions are made, so the handlers only receive
        // what the streams emit once they are subscribed.
        await rolesUiService.LoadUserRolesAsync();
        subscriptionSink.Add(rolesUiService.UserRoles.Subscribe(OnNextUserRoles));
        subscriptionSink.Add(rolesUiService.CurrentRoleModel.Subscribe(OnNextCurrentRoleModel));

        // HasLoaded is set last so that the page is marked ready only after the subscriptions and
        // the default state are in place.
        NewRoleName = string.Empty;
        DeleteDisabled = true;
        HasLoaded = true;
    }

    public void SelectRole(RoleModel selectedRole)
    {
        // Copies the role into a separate init-only snapshot, with each permission enum wrapped by
        // FlagsModel.FromEnum.
        SelectedRoleModel = new SelectedRoleModel
        {
            RoleId = selectedRole.RoleId,
            RoleName = selectedRole.RoleName,
            IsEditable = selectedRole.IsEditable,
            InvestigatePermissions = FlagsModel.FromEnum(selectedRole.InvestigatePermission),
            AssuredPermissions = FlagsModel.FromEnum(selectedRole.AssuredPermission),
            ActionTrackerPermissions = FlagsModel.FromEnum(selectedRole.ActionTrackerPermission),
            IncidentManagementPermissions = FlagsModel.FromEnum(selectedRole.IncidentManagementPermission),
            ExpertExtensionPermissions = FlagsModel.FromEnum(selectedRole.ExpertExtensionPermission)
        };

        // Roles that cannot be edited also cannot be deleted.
        DeleteDisabled = !SelectedRoleModel.IsEditable;

        // Runs after SelectedRoleModel is assigned, so the Enabled flags see a non-null selection.
        SetModuleEnabledBools();
    }

    /// <summary>
    /// Investigate depends only on whether a role is selected. The other four modules also need
    /// their config switch, read fresh through CurrentValue. For example, with Assured off in the
    /// config and a role selected, AssuredEnabled is false and InvestigateEnabled is true.
    /// </summary>
    public void SetModuleEnabledBools()
    {
        InvestigateEnabled = SelectedRoleModel != null;
        AssuredEnabled = config.CurrentValue.Assured && SelectedRoleModel != null;
        ActionTrackerEnabled = config.CurrentValue.ActionTracker && SelectedRoleModel != null;
        IncidentManagementEnabled = config.CurrentValue.IncidentManagement && SelectedRoleModel != null;
        ExpertExtensionsEnabled = config.CurrentValue.ExpertExtensions && SelectedRoleModel != null;
    }

    public async Task HandleRoleChanged(Guid? selectedRoleId)
    {
        // Null and Guid.Empty are ignored and leave the current selection as it is. A loaded role
        // arrives later through the CurrentRoleModel subscription, not from this call.
        if (selectedRoleId.HasValue && selectedRoleId != Guid.Empty)
        {
            await rolesUiService.LoadCurrentUserRoleAsync(selectedRoleId);
        }
    }

    public async Task SaveChanges()
    {
        // Only the name and the five permission values are copied. The role id goes to the service
        // as a separate argument. SelectedRoleModel must be non-null here.
        var selectedRole = new RoleModel
        {
            RoleName = SelectedRoleModel.RoleName,
            InvestigatePermission = SelectedRoleModel.InvestigatePermissions.Value,
            AssuredPermission = SelectedRoleModel.AssuredPermissions.Value,
            ActionTrackerPermission = SelectedRoleModel.ActionTrackerPermissions.Value,
            IncidentManagementPermission = SelectedRoleModel.IncidentManagementPermissions.Value,
            ExpertExtensionPermission = SelectedRoleModel.ExpertExtensionPermissions.Value
        };

        await rolesUiService.UpdateGranularPermissionAsync(SelectedRoleModel.RoleId, selectedRole);
    }

    public async Task DeleteRole()
    {
        // The role is deleted only if the user answers yes in the confirmation dialog.
        if (await cometModalUiService.ConfirmYesNoAsync("Delete Role", $"Are you sure you want to delete the role \"{SelectedRoleModel.RoleName}\"?"))
        {
            await rolesUiService.DeleteRoleAsync(SelectedRoleModel.RoleId);
        }
    }

    public string GetIconCss(RoleModel role)
    {
        // Roles that cannot be edited get a lock icon, and editable roles get no icon class.
        return !role.IsEditable ? "far fa-lock" : "";
    }

    public string GetIconCssForSelectedRole()
    {
        // Returns an empty class when no role is selected. Otherwise it gives the lock icon with
        // an extra margin class for roles that cannot be edited.
        return SelectedRoleModel != null ? !SelectedRoleModel.IsEditable ? "far fa-lock ml-1" : "" : "";
    }

    public Task ShowCreateModal()
    {
        return cometModalUiService.ShowRoleModal(RoleModalMode.Create);
    }

    /// <summary>
    /// As with ShowCreateModal, the page waits for the dialog to finish, so it renders the role
    /// selection the dialog left.
    /// </summary>
    public Task ShowCloneModal()
    {
        return cometModalUiService.ShowRoleModal(RoleModalMode.Clone);
    }

    public Task ShowMergeModal()
    {
        return cometModalUiService.ShowRoleModal(RoleModalMode.Merge);
    }

    public string GetRoleDescription(RoleModel role)
    {
        // Roles whose name has no stored description fall back to a generic user-created text.
        return !DefaultRoleNameConstants.HasDescription(role.RoleName) ? "User created role." : DefaultRoleNameConstants.GetDescription(role.RoleName);
    }

    private void OnNextUserRoles(List<RoleModel> userRoles)
    {
        UserRoles = userRoles;
    }

    private void OnNextCurrentRoleModel(RoleModel currentRoleModel)
    {
        // A null role clears the selection, disables delete and every module, and collapses the
        // panels, so nothing from the previous role stays visible.
        if (currentRoleModel is null)
        {
            SelectedRoleModel = null;
            DeleteDisabled = true;
            SetModuleEnabledBools();
            CollapseAll();
        }
        else
        {
            SelectRole(currentRoleModel);
        }
    }

    private void CollapseAll()
    {
        InvestigateExpanded = false;
        AssuredExpanded = false;
        ActionTrackerExpanded = false;
        IncidentManagementExpanded = false;
        ExpertExtensionsExpanded = false;
    }
}

/// <summary>
/// Init-only snapshot of the selected role. The permission sets are FlagsModel wrappers that the
/// page edits and SaveChanges reads back through Value.
/// </summary>
public class SelectedRoleModel
{
    public Guid RoleId { get; init; }
    public string RoleName { get; init; }
    public bool IsEditable { get; init; }
    public FlagsModel<InvestigatePermissions> InvestigatePermissions { get; init; } = default!;
    public FlagsModel<AssuredPermissions> AssuredPermissions { get; init; } = default!;
    public FlagsModel<ActionTrackerPermissions> ActionTrackerPermissions { get; init; } = default!;
    public FlagsModel<IncidentManagementPermissions> IncidentManagementPermissions { get; init; } = default!;
    public FlagsModel<ExpertExtensionPermissions> ExpertExtensionPermissions { get; init; } = default!;
}
