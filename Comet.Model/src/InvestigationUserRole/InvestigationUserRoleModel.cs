using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationUserRole
{
    /// <summary>
    /// One investigation role and whether it is a lead role.
    /// </summary>
    public class InvestigationUserRoleModel
    {
        public Guid InvestigationUserRoleId { get; set; }
        [Required]
        public string RoleName { get; set; }
        public bool IsLead { get; set; }
        /// <summary>
        /// Maps IsLead to the text "Yes" or "No".
        /// </summary>
        public string IsLeader => (IsLead ? true : false) ? "Yes" : "No";
    }
}
