/*
 * Places one user on one audit's team; validation marks both keys as required.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.AuditTeamMember
{
    public class AuditTeamMemberModel
    {
        public Guid AuditTeamMemberId { get; set; }
        [Required]
        public Guid AuditId { get; set; }
        [Required]
        public Guid UserId { get; set; }
    }
}
