/*
 * One user's membership in an investigation. It resolves display text from the attached user,
 * group and role objects, and each falls back when the object is missing.
 */
using System;
using Comet.Model.InvestigationUserRole;
using Comet.Model.User;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationUser
{
    public class InvestigationUserModel
    {
        [Key]
        public Guid InvestigationUserId { get; set; }

        [Required]
        public Guid InvestigationId { get; set; }

        [Required]
        public Guid UserId { get; set; }
        public UserModel User { get; set; }

        /// <summary>
        /// Shows "N/A" when no User object is attached.
        /// </summary>
        public string Name => this.User == null ? "N/A" : this.User.Fullname;

        public Guid? InvestigationUserRoleId { get; set; }
        public InvestigationUserRoleModel InvestigationRole { get; set; }
        public string RoleString => InvestigationRole == null ? string.Empty : InvestigationRole.RoleName;
        /// <summary>
        /// Empty when either the User or its Group is missing.
        /// </summary>
        public string GroupName => User == null || User.Group == null ? string.Empty : User.Group.Name;
    }
}
