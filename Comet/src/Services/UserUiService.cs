/*
 * Front-end service for users, roles, user logs and investigation extensions, plus pure checks of
 * a user's access to an investigation's location and incident type. Loaded lists are pushed into
 * three replay subjects of size one, so a component that subscribes to Users, UserLogs or
 * ExtensionInvestigations after a load still receives the latest list at once. User create, update
 * and delete each await the REST call and then republish the not-deleted users, so the Users
 * stream follows the change. LoadAvailableUsers publishes to that same stream from a different
 * endpoint, and whichever load finishes last sets what subscribers see.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Common.Constants;
using Comet.Model.ExtensionInvestigation;
using Comet.Model.InvestigationUser;
using Comet.Model.Location;
using Comet.Model.Models.ResetPassword;
using Comet.Model.Models.Role;
using Comet.Model.User;
using Comet.Model.UserLog;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services
{
    public class UserUiService : IUserUiService, IUiService
    {
        private readonly IExtensionInvestigationRestService extensionInvestigationRestService;
        private readonly IUserLogRestService userLogRestService;
        private readonly IUserRestService userRestService;
        private readonly IRoleRestService roleRestService;

        /// <summary>
        /// Each subject replays only its last list. The public properties expose the subjects
        /// through AsObservable, so callers cannot push values themselves.
        /// </summary>
        private readonly ReplaySubject<List<ExtensionInvestigationModel>> extensionInvestigationsSubject =
            new ReplaySubject<List<ExtensionInvestigationModel>>(1);

        private readonly ReplaySubject<List<UserModel>> usersSubject =
            new ReplaySubject<List<UserModel>>(1);


        private readonly ReplaySubject<List<UserLogModel>> userLogSubject = new ReplaySubject<List<UserLogModel>>(1);

        public UserUiService(
            IUserRestService userRestService,
            IRoleRestService roleRestService,
            IUserLogRestService userLogRestService, IExtensionInvestigationRestService extensionInvestigationRestService)
        {
            this.userRestService = userRestService;
            this.roleRestService = roleRestService;
            this.userLogRestService = userLogRestService;
            this.extensionInvestigationRestService = extensionInvestigationRestService;
        }

        public IObservable<List<ExtensionInvestigationModel>> ExtensionInvestigations => this.extensionInvestigationsSubject.AsObservable();
        public IObservable<List<UserModel>> Users => this.usersSubject.AsObservable();
        public IObservable<List<UserLogModel>> UserLogs => this.userLogSubject.AsObservable();

        public async Task LoadExtensionInvestigations(Guid investigationId)
        {
            var extensionInvestigationModels = await this.extensionInvestigationRestService.GetAllAvailableAsync(investigationId);
            this.extensionInvestigationsSubject.OnNext(extensionInvestigationModels);
        }

        public async Task LoadAvailableUsers()
        {
            var usersModels = await this.userRestService.GetAllAsync();
            this.usersSubject.OnNext(usersModels);
        }

        public async Task<List<RoleModel>> GetAllRoles()
        {
            var roles = await this.roleRestService.GetUserRolesAsync();
            // Sorting on a bool puts false first, so non-editable roles come before editable ones,
            // and each group is ordered by role name.
            return roles
                .OrderBy(r => r.IsEditable)
                .ThenBy(r => r.RoleName)
                .ToList();
        }

        public async Task LoadUserLogs(Guid userId)
        {
            var userLogModels = await this.userLogRestService.GetSingleUserLogs(userId);
            this.userLogSubject.OnNext(userLogModels.ToList());
        }

        /// <summary>
        /// Makes the same request as LoadUserLogs, but returns the list to the caller and leaves
        /// the UserLogs stream unchanged.
        /// </summary>
        public async Task<List<UserLogModel>> GetUserLogs(Guid userId)
        {
            var userLogModels = await this.userLogRestService.GetSingleUserLogs(userId);
            return userLogModels.ToList();
        }


        public async Task<UserModel> CreateUser(UserUpdateModel user)
        {
            var newUser = await this.userRestService.PostAsync(user);

            // Reloads the not-deleted users after the post so Users subscribers see the new user.
            // The created model is returned only after that reload finishes.
            await this.LoadAllNotDeletedUsers();

            return newUser;
        }


        public async Task<UserModel> GetByIdAsync(Guid userId)
        {
            return await this.userRestService.GetByIdAsync(userId);
        }

        public async Task<UserModel> GetByEmailAddressAsync(string email)
        {
            return await this.userRestService.GetByEmailAddressAsync(email);
        }

        public async Task<UserModel> UpdateUser(Guid userId, UserUpdateModel model)
        {
            var user = await this.userRestService.PutAsync(userId, model);
            await this.LoadAllNotDeletedUsers();
            return user;
        }

        public async Task DeleteAsync(Guid user)
        {
            await this.userRestService.DeleteAsync(user);
            await this.LoadAllNotDeletedUsers();
        }

        public async Task LoadAllNotDeletedUsers()
        {
            var usersModels = await this.userRestService.GetAllNotDeletedUsersAsync();
            this.usersSubject.OnNext(usersModels);
        }

        public async Task<UserModel> GetUserForReleaseNoteValidation()
        {
            return await this.userRestService.GetUserForReleasenoteValidation();
        }

        public async Task SetUserCulture(string culture)
        {
            await this.userRestService.SetUserCulture(culture);
        }

        /// <summary>
        /// Walks up the location tree from the given location and returns true as soon as the user
        /// belongs to the current location or to any ancestor found in locations. For example, take
        /// user locations {A} and an investigation at C, whose parent is B, whose parent is A. C
        /// and B fail the membership test, and the call recurses to A, which returns true.
        /// </summary>
        public bool CheckIfUserHasAccessToInvestigationLocation(LocationModel location, List<LocationModel> locations, List<Guid> userLocationIds)
        {
            // A location missing from the list (null) is reached only by a user without locations.
            if (userLocationIds.Count == 0 || (location != null && userLocationIds.Contains(location.LocationId)))
            {
                // The user is a direct member of the location or the parent location set is empty because the user has no UserLocations available
                // meaning that the user should have access to all locations and we can't really validate

                return true;
            }

            // Returns false when the location is null, has no parent, or has a parent id that is
            // absent from locations. An ancestor outside the list therefore ends the walk.
            if (location?.ParentLocationId != null)
            {
                var parentLocation = locations.FirstOrDefault(l => l.LocationId == location.ParentLocationId);

                if (parentLocation != null)
                    return this.CheckIfUserHasAccessToInvestigationLocation(parentLocation, locations, userLocationIds);
            }

            return false;
        }

        public bool CheckIfUserHasAccessToInvestigationIncidentType(string incidentType, UserModel user)
        {
            // Access needs at least one role whose InvestigatePermission has every bit of the
            // mapped permission set. A user with no roles gets false.
            var permission = IncidentTypeConstant.MapConstantToPermission(incidentType);

            return user.UserRoles.Any(ur => ur.InvestigatePermission.HasFlag(permission));
        }

        public bool CheckIfAnyUsersCantAccessLocation(List<InvestigationUserModel> investigationUsers, List<LocationModel> locations, Guid? locationId)
        {
            foreach (var investigationUser in investigationUsers)
            {
                // Users whose UserLocations are null or empty are skipped, which matches the rule
                // that such users reach all locations.
                if (investigationUser.User.UserLocations != null && investigationUser.User.UserLocations.Any())
                {
                    var userLocationIds = investigationUser.User.UserLocations.Select(ul => ul.LocationId).ToList();
                    // The lookup does not depend on the user, so it yields the same location on
                    // every pass; if locationId is not in the list, the result is null and the
                    // restricted user is treated as having no access.
                    var location = locations.FirstOrDefault(l => l.LocationId == locationId);

                    // Returns on the first user without access and does not check the remaining
                    // users.
                    if (!CheckIfUserHasAccessToInvestigationLocation(location, locations, userLocationIds))
                        return true; // At least one user doesn't have access to the input location
                }
            }

            return false; // No users found without access to the input location
        }

        public async Task RequestPasswordResetAsync(PasswordRequestModel passwordRequestModel)
        {
            // Only the email address from the request model is sent.
            await this.userRestService.PostPasswordRequestAsync(passwordRequestModel.EmailAddress);
        }
    }
}
