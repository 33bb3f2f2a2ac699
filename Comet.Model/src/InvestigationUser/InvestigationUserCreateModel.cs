/*
 * Input for adding a user to an investigation, with an optional role.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationUser
{
    public class InvestigationUserCreateModel
    {
        [Required]
        public Guid InvestigationId { get; set; }

        /// <summary>
        /// Nullable so that a missing UserId fails the Required check.
        /// </summary>
        [Required]
        public Guid? UserId { get; set; }

        public Guid? InvestigationUserRoleId { get; set; }
    }
}
