using Comet.Model.AuditLog;
using Comet.Model.Investigation;
using Comet.Model.InvestigationComment;
using Comet.Model.InvestigationUser;
using Comet.Model.InvestigationUserRole;
using Comet.Model.User;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for the investigation toolbar: team, roles, comments, audit log and
    /// sidebar state.
    /// </summary>
    public interface IInvestigationToolbarUiService : IUiService
    {
        /// <summary>
        /// All users assigned to the current investigation
        /// </summary>
        IObservable<List<InvestigationUserModel>> InvestigationUsers { get; }

        /// <summary>
        /// All roles assignable to a user on the current investigation
        /// </summary>
        IObservable<List<InvestigationUserRoleModel>> InvestigationUserRoles { get; }

        /// <summary>
        /// A list model of users
        /// </summary>
        IObservable<IEnumerable<UserModel>> Users { get; }

        /// <summary>
        /// All comments associated with the loaded investigation
        /// </summary>
        IObservable<List<InvestigationCommentModel>> InvestigationComments { get; }

        /// <summary>
        /// Audit Log for the current investigation
        /// </summary>
        IObservable<List<AuditLogModel>> AuditLog { get; }

        /// <summary>
        /// Whether the EE sidebar panel is open or not
        /// </summary>
        IObservable<bool> EeSidebarOpen { get; }
        /// <summary>
        /// Whether the finding sidebar panel is open. It is flipped by ToggleFindingSidebar.
        /// </summary>
        IObservable<bool> FindingSidebarOpen { get; }

        /// <summary>
        /// Gets a list of users that are assigned to the current investigation 
        /// </summary>
        Task LoadInvestigationUsers(Guid investigationId);

        /// <summary>
        /// Loads the roles available for a user to be assigned to on an investigation
        /// </summary>
        /// <returns></returns>
        Task LoadInvestigationUserRoles();

        /// <summary>
        /// Loads all users regardless of account type into this.Users
        /// </summary>
        Task LoadAllUsers();

        /// <summary>
        /// Load audit log of given investigation
        /// </summary>
        /// <param name="investigationId"></param>
        Task LoadAuditLog(Guid investigationId);
        
        /// <summary>
        /// Adds a denormalized investigation user to the current investigation
        /// </summary>
        /// <param name="investigationUser"></param>
        Task AddInvestigationUserAsync(InvestigationUserCreateModel investigationUser);

        /// <summary>
        /// Deletes an existing investigation user from the current investigation
        /// </summary>
        /// <param name="investigationUserId"></param>
        /// <param name="investigationId"></param>
        Task DeleteInvestigationUserAsync(Guid investigationUserId, Guid investigationId);

        /// <summary>
        /// Populate an investigation team with (possibly) modified list of users.
        /// </summary>
        /// <param name="investigationUsers"></param>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task OverwriteInvestigationMembersAsync(List<InvestigationUserModel> investigationUsers, Guid investigationId);
        
        /// <summary>
        /// Deletes an investigation by its id
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task<InvestigationModel> DeleteInvestigationAsync(Guid investigationId);

        /// <summary>
        /// Restores a soft deleted investigation
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task<InvestigationModel> RestoreInvestigationAsync(Guid investigationId);

        /// <summary>
        /// Synchronous toggles that flip the sidebar state and push the new value to the matching
        /// observable.
        /// </summary>
        void ToggleEeSidebar();
        void ToggleFindingSidebar();
        
        /// <summary>
        /// Updates the role of an investigation user
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        Task<InvestigationUserModel> UpdateInvestigationUserRole(InvestigationUserModel user);
    }
}
