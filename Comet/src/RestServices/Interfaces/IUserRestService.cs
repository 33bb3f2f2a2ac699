/*
 * Asynchronous contract for users. It covers create, read, update and delete, lookup by email, and
 * password reset and request. It also covers user lists for investigation, team, audit, case and
 * action pickers, and setting the culture.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.User;
using Comet.Model.ResetPassword;
using Comet.Model.User;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    public interface IUserRestService : ITransientService
    {
        Task<List<UserModel>> GetAllAsync();

        Task<UserModel> GetByIdAsync(Guid id);

        Task<UserModel> GetByEmailAddressAsync(string email);

        Task<UserModel> PostAsync(UserUpdateModel model);

        Task<UserModel> PutAsync(Guid id, UserUpdateModel model);

        /// <summary>
        /// Password reset reports success as a bool, while the request call takes only an email and
        /// returns nothing.
        /// </summary>
        Task<bool> PostPasswordResetAsync(ResetPasswordModel model);

        Task PostPasswordRequestAsync(string email);

        Task DeleteAsync(Guid id);
        /// <summary>
        /// Only locationId is required, because incidentType and investigationId default to null.
        /// The team variant below requires incidentType and returns full user models.
        /// </summary>
        Task<List<ModalUserModel>> GetInvestigationModalUsersAsync(Guid locationId, string? incidentType = null, Guid? investigationId = null);
        Task<List<UserModel>> GetInvestigationTeamModalUsersAsync(Guid locationId, string incidentType, Guid? investigationId = null);
        /// <summary>
        /// Audit lookup takes a location id and an inspection type given as a string.
        /// </summary>
        Task<List<ModalUserModel>> GetAuditModalUsersAsync(Guid locationId, string inspectionType);
        Task<List<UserModel>> GetCaseUsers(Guid caseId);
        Task<List<UserModel>> GetUsersForActionAsync(Guid investigationActionId);
        Task<List<UserModel>> GetAllNotDeletedUsersAsync();
        Task<List<ModalUserModel>> GetFilteredUsers(GetUsersRequestModel request);

        /// <summary>
        /// Takes no argument, so which user is returned is decided by the implementation.
        /// </summary>
        Task<UserModel> GetUserForReleasenoteValidation();

        /// <summary>
        /// The culture is passed as a string, and nothing is returned.
        /// </summary>
        Task SetUserCulture(string culture);
    }
}
