/*
 * Input for changing a user's membership in an investigation: the investigation and user ids,
 * optional attached objects and an optional role.
 */
using System;
using Comet.Model.InvestigationUserRole;
using Comet.Model.User;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationUser
{
    public class InvestigationUserUpdateModel
    {
        [Required]
        public Guid InvestigationId { get; set; }

        [Required]
        public Guid UserId { get; set; }
        public UserModel User { get; set; }

        public Guid? InvestigationUserRoleId { get; set; }
        public InvestigationUserRoleModel InvestigationRole { get; set; }
    }
}
