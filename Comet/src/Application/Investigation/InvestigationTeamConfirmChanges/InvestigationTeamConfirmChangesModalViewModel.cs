/*
 * Backs a modal dialog for editing an investigation's team. It keeps an in-memory list of members,
 * the available roles, candidate users and locations, fed by subscriptions to service streams and
 * by explicit load calls. InitAsync must run first: it records the investigation id, subscribes,
 * loads data and then marks the modal loaded. Adding a member or changing a member's role goes
 * through IsChangingTeamLead. When a new lead replaces an existing one, two confirmation prompts
 * follow: the first strips the old lead's role, the second can drop the old lead from the team.
 * Nothing is persisted until Save overwrites the investigation's members with the edited list.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.Investigation;
using Comet.Model.InvestigationUser;
using Comet.Model.InvestigationUserRole;
using Comet.Model.Location;
using Comet.Model.User;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using System.Reactive.Disposables;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

namespace Comet.Application.Investigation.InvestigationTeamConfirmChanges
{
    public class InvestigationTeamConfirmChangesModalViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationToolbarUiService investigationToolbarUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly ILookupUiService lookupUiService;
        private readonly IUserUiService userUiService;

        /// <summary>
        /// Holds every subscription made by InitAsync so that Dispose ends them together; each
        /// InitAsync call adds four more.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        private Guid investigationId;
        private List<InvestigationUserModel> investigationUsers;
        private List<InvestigationUserRoleModel> investigationUserRoles;
        private InvestigationUserCreateModel investigationUser;
        private List<UserModel> users;
        private bool disableAddButton;
        private bool modalIsLoaded;
        private Guid? userId;
        private Guid? investigationUserRoleId;
        private string? currentTeamLead;
        /// <summary>
        /// previousTeamLead and previousTeamLeadUserId carry the replaced lead from
        /// HandleTeamLeadChange to HandleRemoveFormerTeamLead, which runs later in the same add or
        /// role-change flow.
        /// </summary>
        private string previousTeamLead;
        private Guid previousTeamLeadUserId;
        /// <summary>
        /// locationId and incidentType are filled by OnNextCurrentInvestigation and read by the
        /// user lookup and the tooltip checks. Until that handler runs they stay at Guid.Empty and
        /// null.
        /// </summary>
        private Guid locationId;
        private string incidentType;
        private List<LocationModel>? locations;
        /// <summary>
        /// Candidate users minus those already on the team, rebuilt by FilterUsers; the user
        /// dropdown filters over this list.
        /// </summary>
        private List<UserModel> filteredUsers;

        public InvestigationTeamConfirmChangesModalViewModel(IInvestigationToolbarUiService investigationToolbarUiService,
            IInvestigationStateUiService investigationStateUiService,
            ICometModalUiService cometModalUiService,
            ILookupUiService lookupUiService,
            IUserUiService userUiService)
        {
            this.investigationToolbarUiService = investigationToolbarUiService;
            this.investigationStateUiService = investigationStateUiService;
            this.cometModalUiService = cometModalUiService;
            this.lookupUiService = lookupUiService;
            this.userUiService = userUiService;
            // The EditContext wraps a fresh InvestigationUserModel, and CreateTeamMember validates
            // against it.
            this.EditContext = new EditContext(new InvestigationUserModel());
        }

        public Guid InvestigationId
        {
            get => investigationId;
            set => SetValue(ref investigationId, value);
        }

        public List<InvestigationUserModel> InvestigationUsers
        {
            get => investigationUsers;
            set => SetValue(ref investigationUsers, value);
        }
        public List<InvestigationUserRoleModel> InvestigationUserRoles
        {
            get => investigationUserRoles;
            set => SetValue(ref investigationUserRoles, value);
        }
        public InvestigationUserCreateModel InvestigationUser
        {
            get => investigationUser;
            set => SetValue(ref investigationUser, value);
        }
        public List<UserModel> Users
        {
            get => users;
            set => SetValue(ref users, value);
        }
        public List<UserModel> FilteredUsers
        {
            get => filteredUsers;
            set => SetValue(ref filteredUsers, value);
        }
        public bool DisableAddButton
        {
            get => disableAddButton;
            set => SetValue(ref disableAddButton, value);
        }
        public bool ModalIsLoaded
        {
            get => modalIsLoaded;
            set => SetValue(ref modalIsLoaded, value);
        }
        public Guid? UserId
        {
            get => userId;
            set => SetValue(ref userId, value);
        }
        public Guid? InvestigationUserRoleId
        {
            get => investigationUserRoleId;
            set => SetValue(ref investigationUserRoleId, value);
        }
        public List<LocationModel> Locations
        {
            get => locations;
            set => SetValue(ref locations, value);
        }

        public EditContext EditContext { get; set; }
        public SfDropDownList<Guid?, UserModel> UserDropdown { get; set; }
        public SfDropDownList<Guid?, InvestigationUserRoleModel> RoleDropdown { get; set; }

        public void Dispose()
        {
            this.subscriptionSink?.Dispose();
        }

        public async Task InitAsync(Guid investigationId)
        {
            InvestigationId = investigationId;
            UserId = null;
            InvestigationUserRoleId = null;
            subscriptionSink.Add(investigationToolbarUiService.InvestigationUsers.Subscribe(OnNextInvestigationUsers));
            subscriptionSink.Add(investigationToolbarUiService.InvestigationUserRoles.Subscribe(OnNextInvestigationUserRoles));
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));
            subscriptionSink.Add(lookupUiService.Locations.Subscribe(OnNextLocations));
            // Runs after the subscriptions are in place, so the streams that LoadUserData triggers
            // reach the handlers. The user lookup uses whatever location and incident type the
            // current-investigation handler has stored by this point.
            await LoadUserData();
            ModalIsLoaded = true;
        }

        public Guid? SelectedTeamRoleId { get; set; }

        public async Task LoadUserData()
        {
            // Users are loaded before the members on purpose. FilterUsers only filters once both
            // lists are non-null, so when the member stream emits, the user list is ready to
            // filter.
            await LoadUsersForInvestigationLocation();
            await investigationToolbarUiService.LoadInvestigationUsers(InvestigationId);
            await investigationToolbarUiService.LoadInvestigationUserRoles();
            await this.lookupUiService.LoadLocationsAsync();
        }

        public async Task OnFilteringUsers(FilteringEventArgs args)
        {
            // Stops the dropdown's own filtering. The search is run against FilteredUsers instead,
            // with a case-insensitive "contains" match on Fullname, so users already on the team
            // stay excluded.
            args.PreventDefaultAction = true;
            Query query = new Query().Where(new WhereFilter() { Field = "Fullname", Operator = "contains", value = args.Text, IgnoreCase = true });
            await this.UserDropdown.FilterAsync(this.FilteredUsers, query);
        }
        public async Task OnFilteringRoles(FilteringEventArgs args)
        {
            // Same custom filtering as for users, applied to the full role list and matched on
            // RoleName.
            args.PreventDefaultAction = true;
            Query query = new Query().Where(new WhereFilter() { Field = "RoleName", Operator = "contains", value = args.Text, IgnoreCase = true });
            await this.RoleDropdown.FilterAsync(this.InvestigationUserRoles, query);
        }

        private void OnNextLocations(List<LocationModel> locations)
        {
            Locations = locations;
        }

        private void OnNextInvestigationUsers(List<InvestigationUserModel> investigationUsers)
        {
            // A null emission becomes an empty list, so later Any, Add and Remove calls on
            // InvestigationUsers don't hit null.
            this.InvestigationUsers = investigationUsers != null ? investigationUsers : new List<InvestigationUserModel>();
            this.FilterUsers();
        }

        /// <summary>
        /// Leaves FilteredUsers unchanged if either list has not arrived yet. Otherwise it keeps
        /// users whose UserId matches no member's UserId.
        /// </summary>
        private void FilterUsers()
        {
            if (Users != null && InvestigationUsers != null)
            {
                FilteredUsers = Users
                    .Where(x => !InvestigationUsers.Any(y => y.UserId == x.UserId)).ToList();
            }
        }

        private void OnNextInvestigationUserRoles(List<InvestigationUserRoleModel> investigationUserRoles)
        {
            this.InvestigationUserRoles = investigationUserRoles != null ? investigationUserRoles : new List<InvestigationUserRoleModel>();
        }

        private async Task LoadUsersForInvestigationLocation()
        {
            this.Users = await lookupUiService.GetInvestigationTeamModalUsersAsync(locationId, incidentType, investigationId);
        }

        private void OnNextCurrentInvestigation(InvestigationModel incomingCurrentInvestigation)
        {
            // An investigation without a location is treated as Guid.Empty.
            locationId = incomingCurrentInvestigation.LocationId ?? Guid.Empty;
            incidentType = incomingCurrentInvestigation.Type;
            currentTeamLead = incomingCurrentInvestigation.UserName;
        }

        public bool UserAlreadyAdded()
        {
            // Throws if InvestigationUsers is still null, that is, before the member stream has
            // emitted.
            return InvestigationUsers.Any(x => x.UserId == UserId);
        }

        private void ClearDropdowns()
        {
            UserId = null;
            InvestigationUserRoleId = null;
        }

        public async Task CreateTeamMember()
        {
            // Disabling the button first blocks a second click while the confirmation prompts are
            // awaited. It is re-enabled on every path at the end.
            DisableAddButton = true;
            if (EditContext.Validate() && UserId.HasValue)
            {
                bool changingTeamLead = IsChangingTeamLead(InvestigationUserRoleId);
                // UserId.Value throws when no user has been chosen, so this line depends on
                // the check above having required a user.
                if (await HandleTeamLeadChange(changingTeamLead, UserId.Value))
                {
                    // The new member's role and user models are taken from the loaded lists;
                    // FirstOrDefault leaves them null if no entry matches.
                    InvestigationUsers.Add(
                    new InvestigationUserModel()
                    {
                        InvestigationId = this.InvestigationId,
                        InvestigationUserRoleId = this.InvestigationUserRoleId,
                        InvestigationRole = InvestigationUserRoles.Where(x => x.InvestigationUserRoleId == InvestigationUserRoleId).FirstOrDefault(),
                        UserId = this.UserId.Value,
                        User = Users.Where(x => x.UserId == UserId).FirstOrDefault()
                    });

                    RefreshList();
                    ClearDropdowns();
                    // The former lead is offered for removal only after the new member is in the
                    // list. FilterUsers runs last so the filtered list reflects both the addition
                    // and any removal.
                    if (changingTeamLead == true)
                    {
                        await HandleRemoveFormerTeamLead(changingTeamLead);
                    }
                    FilterUsers();
                }
            }
            DisableAddButton = false;
        }
        public void DeleteInvestigationUser(InvestigationUserModel investigationUser)
        {
            // The change is only in memory; Save sends the whole list.
            InvestigationUsers.Remove(investigationUser);
            FilterUsers();
            RefreshList();
        }

        public async Task Save(ModalDialogReference modalDialogReference)
        {
            // Sends the full edited member list, which replaces the investigation's members. The
            // field is passed directly, not the property.
            await this.investigationToolbarUiService.OverwriteInvestigationMembersAsync(this.investigationUsers, this.investigationId);
            ClearDropdowns();
            modalDialogReference.Close();
            // After closing, the lists are reloaded and the investigation state is refreshed so
            // that other views see the saved team.
            await LoadUserData();
            await investigationStateUiService.RefreshInvestigationAsync();
        }

        public void RefreshList()
        {
            // Reassigns the list to itself through the setter so that SetValue runs after in-place
            // edits such as Add, Remove or a role change. Whether that counts as a change for an
            // unchanged reference is up to SetValue.
            InvestigationUsers = InvestigationUsers;
        }

        public string GetToolTipMessage(InvestigationUserModel investigationUser)
        {
            string message = "";
            bool isLocationAccessMatch;
            bool isIncidentTypeAccessMatch = false;

            // The investigation's location is looked up from locationId, and the member's own
            // location ids are then checked against it.
            LocationModel currentInvestigationLocation = Locations.Find(x => x.LocationId == locationId);

            List<Guid> userLocations = investigationUser.User.UserLocations.Select(ul => ul.LocationId).ToList();

            isLocationAccessMatch = userUiService.CheckIfUserHasAccessToInvestigationLocation(currentInvestigationLocation, Locations, userLocations);
            isIncidentTypeAccessMatch = userUiService.CheckIfUserHasAccessToInvestigationIncidentType(incidentType, investigationUser.User);

            // Each access check has its own message. For example, a user with the right incident
            // type but not the location gets ToolTipMessage2. A user who passes both checks gets
            // the empty string, meaning no tooltip.
            if (!isLocationAccessMatch && !isIncidentTypeAccessMatch)
            {
                message = InvestigationResources.ToolTipMessage;
            }
            else if (!isLocationAccessMatch & isIncidentTypeAccessMatch)
            {
                message = InvestigationResources.ToolTipMessage2;
            }
            else if (isLocationAccessMatch && !isIncidentTypeAccessMatch)
            {
                message = InvestigationResources.ToolTipMessage3;
            }
            return message;
        }

        /// <summary>
        /// Handles a role picked for a member already in the grid. The member is found again by
        /// UserId, and its role id and role model are replaced in place once any lead-change
        /// confirmation is accepted.
        /// </summary>
        public async Task ValueChangeHandler(ChangeEventArgs<Guid?, InvestigationUserRoleModel> args, InvestigationUserModel investigationUser)
        {
            bool changingTeamLead = IsChangingTeamLead(args.Value, investigationUser);
            if (await HandleTeamLeadChange(changingTeamLead, investigationUser.UserId))
            {
                InvestigationUserModel investigationUserModel = InvestigationUsers.FirstOrDefault(x => x.UserId == investigationUser.UserId);
                investigationUserModel.InvestigationUserRoleId = args.Value;
                investigationUserModel.InvestigationRole = InvestigationUserRoles.Where(x => x.InvestigationUserRoleId == args.Value).FirstOrDefault();
                RefreshList();
                ClearDropdowns();
                if (changingTeamLead == true)
                {
                    await HandleRemoveFormerTeamLead(changingTeamLead);
                }
            }
        }
        /// <summary>
        /// Returns true only when the new role is a lead role and another member already holds a
        /// lead role. Giving the first lead to a team needs no confirmation. Example: member A is
        /// lead and the chosen role has IsLead set, so the result is true. If selectedUser is A
        /// itself, the result is false.
        /// </summary>
        public bool IsChangingTeamLead(Guid? newUserRoleId, InvestigationUserModel selectedUser = null)
        {
            // No role, an empty role id, or no members means no existing lead can be replaced.
            if (!newUserRoleId.HasValue || newUserRoleId.Value == Guid.Empty || InvestigationUsers?.Any() != true)
            {
                return false;
            }

            // Despite its name, this first checks whether any current member holds a lead role.
            bool isNewRoleIsLead = InvestigationUsers.Any(x => x.InvestigationRole?.IsLead == true);
            if (!isNewRoleIsLead)
            {
                return false;
            }

            if (selectedUser != null)
            {
                // The member is looked up by UserId, which members added in this dialog already
                // have set.
                isNewRoleIsLead = InvestigationUsers.Where(x => x.UserId == selectedUser.UserId).FirstOrDefault().InvestigationRole?.IsLead == true;
                if (isNewRoleIsLead)
                {
                    return false;
                }
            }

            // Looks up the chosen role in the loaded role list and returns its IsLead flag.
            return InvestigationUserRoles.Where(x => x.InvestigationUserRoleId == newUserRoleId).FirstOrDefault().IsLead;
        }
        /// <summary>
        /// Returns true straight away when no lead is being replaced. Otherwise it asks for
        /// confirmation. Declining re-enables the add button and returns false, so the caller makes
        /// no change.
        /// </summary>
        private async Task<bool> HandleTeamLeadChange(bool changingTeamLead, Guid newLeadId)
        {

            if (changingTeamLead == true)
            {
                // The replaced lead is the first member whose role is marked IsLead. When called
                // from CreateTeamMember, the new member is not in the list yet, so it cannot be
                // picked here.
                InvestigationUserModel previousLead = InvestigationUsers.Where(x => x.InvestigationRole?.IsLead == true).FirstOrDefault();
                UserModel newLead = Users.Where(x => x.UserId == newLeadId).FirstOrDefault();
                if (await cometModalUiService.ConfirmYesNoAsync(InvestigationResources.ReplaceCurrentTeamLead, string.Format(InvestigationResources.ReplaceCurrentTeamLeadMes, newLead.Fullname, previousLead.Name)) == false)
                {
                    this.DisableAddButton = false;
                    return false;
                }
                // The old lead's name and id are remembered for the removal prompt, and the old
                // lead stays on the team with no role.
                previousTeamLead = previousLead.Name;
                previousTeamLeadUserId = previousLead.UserId;
                previousLead.InvestigationUserRoleId = null;
                previousLead.InvestigationRole = null;
                this.currentTeamLead = newLead.Fullname;
                RefreshList();
            }
            return true;
        }
        private async Task HandleRemoveFormerTeamLead(bool changingTeamLead)
        {
            if (changingTeamLead == true)
            {
                // Declining keeps the former lead as a member without a role. Accepting builds a
                // new list that leaves out that user id.
                if (await cometModalUiService.ConfirmYesNoAsync(InvestigationResources.TeamLeadReplaced, string.Format(InvestigationResources.TeamLeadReplacedMes, currentTeamLead, previousTeamLead)) == false)
                {
                    this.DisableAddButton = false;
                    return;
                }
                InvestigationUsers = InvestigationUsers.Where(iu => iu.UserId != previousTeamLeadUserId).ToList();
                this.DisableAddButton = false;
            }
        }
    }
}
