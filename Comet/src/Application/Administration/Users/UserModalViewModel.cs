/*
 * Drives a modal dialog that adds a new user or edits an existing one. InitAsync must run before
 * anything else: it stores the dialog reference, loads roles, subscribes to group updates, loads
 * groups and locations, then either starts a blank model or copies a fetched user into the bound
 * properties, and finally rebuilds EditContext over User. SaveAsync copies the bound properties
 * back onto User, validates, and either updates or takes the new-user path, which checks the email
 * for an existing account and may re-enable it or offer a password reset. The selected roles
 * decide the location picker's label and whether it is enabled.
 */
using Comet.DialogSystem;
using Comet.Model.Group;
using Comet.Model.Location;
using Comet.Model.Models.ResetPassword;
using Comet.Model.Models.Role;
using Comet.Model.User;
using Comet.Model.UserLog;
using Comet.Resources.Admin.Users.UserModal;
using Comet.Resources.Common;
using CommonResources = Comet.Resources.Common.Common;
using UserModalResources = Comet.Resources.Admin.Users.UserModal.UserModal;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System.Reactive.Disposables;


namespace Comet.Application.Administration.Users;

public class UserModalViewModel : ViewModelBase, IDisposable
{
    #region Fields
    private readonly IUserUiService userUiService;
    private readonly IGroupUiService groupUiService;
    private readonly ILocationUiService locationUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IToastUiService toastUiService;
    private string firstname = string.Empty;
    private string lastname = string.Empty;
    private string email = string.Empty;
    private string countryCode;
    private string phoneNumber = string.Empty;
    private Guid? groupId;
    private bool enabled;
    private bool approver;
    private List<GroupModel> groups;
    private ModalDialogReference modalDialogReference;
    private Guid userId;
    private bool isEdit;
    private bool isLoading;
    private List<Guid> userRoleIds;
    /// <summary>
    /// Holds the group subscription added in InitAsync; Dispose releases it.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
    /// <summary>
    /// Guid.Empty until SetSystemAdminRoleId runs, and stays Guid.Empty when no role matches.
    /// </summary>
    private Guid systemAdminRoleId;
    /// <summary>
    /// SaveAsync calls ToList on this, and InitAsync assigns an array in both the add and edit
    /// branches.
    /// </summary>
    private Guid[] selectedLocationIds;
    private string locationLabel;
    private bool locationEnabled;
    private List<LocationModel> locations;
    private EditContext editContext;
    #endregion

    #region Constructor
    public UserModalViewModel(IUserUiService userUiService,
        IGroupUiService groupUiService,
        ILocationUiService locationUiService,
        ICometModalUiService cometModalUiService,
        IToastUiService toastUiService)
    {
        this.userUiService = userUiService;
        this.groupUiService = groupUiService;
        this.locationUiService = locationUiService;
        this.cometModalUiService = cometModalUiService;
        this.toastUiService = toastUiService;
        // The setter also runs OnSelectedRoleIdsChanged, so an empty list here starts the location
        // picker disabled with the no-role label.
        this.SelectedRoleIds = [];
        // Placeholder context over the initial model; InitAsync replaces both User and
        // EditContext.
        this.EditContext = new EditContext(User);
    }
    #endregion

    #region Properties
    public UserModel User { get; private set; } = new UserModel();
    public string Title { get; private set; } = Comet.Resources.Common.Common.User;
    public List<RoleModel> Roles { get; set; }
    public List<UserLogModel> UserLogs { get; set; }
    /// <summary>
    /// True only in edit mode with at least one loaded log; a null UserLogs gives false through the
    /// null-conditional.
    /// </summary>
    public bool UserLogsVisible => isEdit && UserLogs?.Count > 0;
    public bool ActionTrackerApproverVisible => isEdit;

    public string Firstname
    {
        get => firstname;
        set => SetValue(ref firstname, value);
    }

    public string Lastname
    {
        get => lastname;
        set => SetValue(ref lastname, value);
    }

    public string Email
    {
        get => email;
        set => SetValue(ref email, value);
    }
    public EditContext EditContext
    {
        get => editContext;
        set => SetValue(ref editContext, value);
    }
    public string CountryCode
    {
        get => countryCode;
        set => SetValue(ref countryCode, value);
    }

    public string PhoneNumber
    {
        get => phoneNumber;
        set => SetValue(ref phoneNumber, value);
    }

    public Guid? GroupId
    {
        get => groupId;
        set => SetValue(ref groupId, value);
    }

    public List<GroupModel> Groups
    {
        get => groups;
        set => SetValue(ref groups, value);
    }

    public bool Enabled
    {
        get => enabled;
        set => SetValue(ref enabled, value);
    }

    public bool Approver
    {
        get => approver;
        set => SetValue(ref approver, value);
    }

    public bool IsLoading
    {
        get => isLoading;
        set => SetValue(ref isLoading, value);
    }

    public Guid UserId
    {
        get => userId;
        set => SetValue(ref userId, value);
    }

    public List<Guid> SelectedRoleIds
    {
        get => userRoleIds;
        set
        {
            SetValue(ref userRoleIds, value, true);
            // Runs on every assignment, so the location state follows the roles; adding to or
            // removing from the existing list in place does not trigger it.
            OnSelectedRoleIdsChanged();
        }
    }

    public Guid[] SelectedLocationIds
    {
        get => selectedLocationIds;
        set => SetValue(ref selectedLocationIds, value, true);
    }

    public string LocationLabel
    {
        get => locationLabel;
        set => SetValue(ref locationLabel, value);
    }

    public bool LocationEnabled
    {
        get => locationEnabled;
        set => SetValue(ref locationEnabled, value);
    }

    public List<LocationModel> Locations
    {
        get => locations;
        set => SetValue(ref locations, value);
    }


    #endregion

    #region Methods/Event Handling
    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    /// <summary>
    /// A userId of Guid.Empty selects add mode; any other value selects edit mode and loads that
    /// user.
    /// </summary>
    public async Task InitAsync(ModalDialogReference modalDialogReference, Guid userId)
    {
        IsLoading = true;
        this.modalDialogReference = modalDialogReference;
        UserId = userId;
        isEdit = userId != Guid.Empty;

        // Initialize roles
        Roles = await userUiService.GetAllRoles();

        // Subscribe to group updates
        subscriptionSink.Add(groupUiService.Groups.Subscribe(OnNextGroups));
        // The result is not read here; Groups is filled only through OnNextGroups from the
        // subscription above.
        await groupUiService.LoadGroups();

        // Initialize locations
        Locations = await locationUiService.GetAllAsync(true);

        // In add mode the bound fields keep their current values and SelectedRoleIds is not reset.
        if (!isEdit)
        {
            Title = UserModalResources.AddUser;
            User = new UserModel();
            SelectedLocationIds = [];
        }
        else
        {
            Title = UserModalResources.EditUser;
            var response = await userUiService.GetByIdAsync(UserId);

            // A null response falls back to a blank model, but isEdit stays true, so SaveAsync
            // still calls UpdateUser with UserId.
            User = response ?? new UserModel();
            Firstname = User.Firstname;
            Lastname = User.Lastname;
            Email = User.EmailAddress;
            CountryCode = User.CountryCode;
            PhoneNumber = User.Phone;
            SelectedLocationIds = User.UserLocations?.Select(ul => ul.LocationId).ToArray() ?? [];
            // This triggers OnSelectedRoleIdsChanged before systemAdminRoleId is known, which is
            // why it is run again below.
            SelectedRoleIds = User.RoleIds ?? [];
            GroupId = User.GroupId;
            Enabled = User.Enabled;
            Approver = User.Approver;

            UserLogs = await userUiService.GetUserLogs(UserId);
        }

        // Order matters: the admin role id needs Roles loaded, and the location state has to be
        // recomputed with that id.
        SetSystemAdminRoleId();
        OnSelectedRoleIdsChanged();

        // Rebuilt because User was replaced; the old context would validate the discarded
        // instance.
        EditContext = new EditContext(User);

        IsLoading = false;
    }

    public async Task SaveAsync()
    {
        // Trimming before Validate means validation sees the trimmed values; a null name stays
        // null.
        User.Firstname = Firstname?.Trim();
        User.Lastname = Lastname?.Trim();
        User.EmailAddress = Email?.Trim();
        User.CountryCode = CountryCode;
        User.Phone = PhoneNumber?.Trim();
        User.LocationIds = selectedLocationIds.ToList();
        // Shares the same list instance as SelectedRoleIds rather than a copy.
        User.RoleIds = SelectedRoleIds;
        User.GroupId = GroupId;
        User.Enabled = Enabled;
        User.Approver = Approver;

        // On failed validation nothing is sent and the dialog stays open.
        if (EditContext.Validate())
        {
            UserModel response;
            if (isEdit)
            {
                response = await userUiService.UpdateUser(UserId, User);
            }
            else
            {
                response = await HandleNewUserAsync(User);
            }

            // A null result from either path leaves the dialog open so the user can change the
            // input.
            if (response != null)
            {
                modalDialogReference.Close();
            }
        }
    }

    /// <summary>
    /// Three outcomes keyed on the email: no match creates the user; a disabled match offers
    /// re-enabling; an enabled match only offers a password reset and returns that user, so the
    /// dialog closes without creating anything.
    /// </summary>
    private async Task<UserModel> HandleNewUserAsync(UserModel user)
    {
        var existingUser = await userUiService.GetByEmailAddressAsync(user.EmailAddress);

        if (existingUser == null)
        {
            var createResponse = await userUiService.CreateUser(user);
            if (createResponse != null)
            {
                toastUiService.ShowSuccess(CommonResources.Success,
                    string.Format(UserModalResources.UserCreated, createResponse.Fullname));
                return createResponse;
            }
            toastUiService.ShowError(CommonResources.Error, UserModalResources.UserNotCreated);
            return null;
        }

        if (!existingUser.Enabled)
        {
            if (await cometModalUiService.ConfirmYesNoAsync(UserModalResources.ExistingUser,
                        UserModalResources.ExistingUserMess))
            {
                existingUser.Enabled = true;
                // The location ids come from the existing user's own UserLocations, not from the
                // locations chosen in the form.
                existingUser.LocationIds = existingUser.UserLocations?.Select(ul => ul.LocationId).ToList() ?? [];
                return await ReEnableUserAsync(existingUser);
            }

            // Declining returns null, which keeps the dialog open for a different email.
            toastUiService.ShowInfo(UserModalResources.UserNotEnabled, UserModalResources.ProvideNewEmail);

            return null;
        }

        return await PromptResetPasswordAsync(existingUser, UserModalResources.ExistingUser, UserModalResources.ActiveUserReset);
    }

    private async Task<UserModel> ReEnableUserAsync(UserModel user)
    {
        // The success toast and reset prompt follow whatever UpdateUser returns, and that response
        // is what the caller checks.
        var response = await userUiService.UpdateUser(user.UserId, user);
        toastUiService.ShowSuccess(CommonResources.Success, UserModalResources.ReEnabled);

        await PromptResetPasswordAsync(user, UserModalResources.ResetPassword, UserModalResources.ResetPasswordMess);

        return response;
    }

    /// <summary>
    /// Returns the given user whether or not the reset was confirmed, so callers treat either
    /// answer as success.
    /// </summary>
    private async Task<UserModel> PromptResetPasswordAsync(UserModel user, string title, string message)
    {
        if (await cometModalUiService.ConfirmYesNoAsync(title, message))
        {
            var requestModel = new PasswordRequestModel { EmailAddress = user.EmailAddress };
            await userUiService.RequestPasswordResetAsync(requestModel);
            toastUiService.ShowSuccess(CommonResources.Success, UserModalResources.PasswordResetEmail);
        }
        return user;
    }

    private void OnNextGroups(List<GroupModel> groups)
    {
        Groups = groups;
    }
    /// <summary>
    /// Matches a non-editable role named exactly "System Admin"; FirstOrDefault gives Guid.Empty
    /// when none matches.
    /// </summary>
    private void SetSystemAdminRoleId()
    {
        systemAdminRoleId = Roles
            .Where(x => !x.IsEditable && x.RoleName == "System Admin")
            .Select(x => x.RoleId)
            .FirstOrDefault();
    }
    /// <summary>
    /// Three states: no roles selected gives the no-role label and a disabled picker; a selection
    /// containing the admin role, for example {admin, other}, gives the admin label and a disabled
    /// picker; any other non-empty selection enables it.
    /// </summary>
    private void OnSelectedRoleIdsChanged()
    {
        if (SelectedRoleIds == null || SelectedRoleIds.Count == 0)
        {
            LocationLabel = UserModalResources.LocationLabelNoUser;
            LocationEnabled = false;
        }
        else
        {
            if (SelectedRoleIds.Contains(systemAdminRoleId))
            {
                LocationLabel = UserModalResources.LocationLabelSysAdmn;
                LocationEnabled = false;
            }
            else
            {
                LocationLabel = UserModalResources.LocationLabel;
                LocationEnabled = true;
            }
        }
    }
    #endregion
}
