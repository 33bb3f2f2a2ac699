/*
 * Declares user operations for the UI: create, read by id or email, update, delete, roles, user
 * logs, culture and password reset. Its loads return no data; their results come out through the
 * ExtensionInvestigations, Users and UserLogs streams.
 */
using Comet.Common.Constants;
using Comet.Model.ExtensionInvestigation;
using Comet.Model.InvestigationUser;
using Comet.Model.Location;
using Comet.Model.Models.ResetPassword;
using Comet.Model.Models.Role;
using Comet.Model.User;
using Comet.Model.UserLog;

namespace Comet.Services.Interface
{
    public interface IUserUiService
    {
        Task LoadExtensionInvestigations(Guid investigationId);
        Task LoadAvailableUsers();
        Task<List<RoleModel>> GetAllRoles();
        Task LoadUserLogs(Guid userId);
        Task<List<UserLogModel>> GetUserLogs(Guid userId);
        Task<UserModel> CreateUser(UserUpdateModel user);
        Task<UserModel> GetByIdAsync(Guid userId);
        Task<UserModel> GetByEmailAddressAsync(string email);
        Task<UserModel> UpdateUser(Guid userId, UserUpdateModel model);
        Task DeleteAsync(Guid user);
        Task LoadAllNotDeletedUsers();
        Task<UserModel> GetUserForReleaseNoteValidation();
        Task SetUserCulture(string culture);
        /// <summary>
        /// Synchronous: it decides from the location list and the user's location ids passed in,
        /// with no load.
        /// </summary>
        bool CheckIfUserHasAccessToInvestigationLocation(LocationModel location, List<LocationModel> locations, List<Guid> userLocationIds);
        /// <summary>
        /// Decides from the user model passed in, for one incident type string.
        /// </summary>
        bool CheckIfUserHasAccessToInvestigationIncidentType(string incidentType, UserModel user);
        /// <summary>
        /// Takes a nullable location id and answers for the whole list of investigation users at
        /// once.
        /// </summary>
        bool CheckIfAnyUsersCantAccessLocation(List<InvestigationUserModel> investigationUsers, List<LocationModel> locations, Guid? locationId);
        Task RequestPasswordResetAsync(PasswordRequestModel passwordRequestModel);
        IObservable<List<ExtensionInvestigationModel>> ExtensionInvestigations { get; }
        IObservable<List<UserModel>> Users { get; }
        IObservable<List<UserLogModel>> UserLogs { get; }
    }
}
