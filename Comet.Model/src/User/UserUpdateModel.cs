using Comet.Model.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.User
{
    /// <summary>
    /// User update model
    /// </summary>
    public class UserUpdateModel
    {
        /// <summary>
        /// Get or set user firstname
        /// </summary>
        [Required]

        [StringLength(255)]
        [Display(Name = "First Name")]
        public string Firstname { get; set; }

        /// <summary>
        /// Get or set user lastname
        /// </summary>
        [Required]
        [StringLength(255)]
        [Display(Name = "Last Name")]
        public string Lastname { get; set; }

        /// <summary>
        /// Get or set user email address
        /// </summary>
        [Required]
        [StringLength(255)]
        [Display(Name = "Email")]
        [EmailAddress]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Get or set user country code
        /// </summary>
        [StringLength(4)]
        public string CountryCode { get; set; }

        /// <summary>
        /// Get or set user phone
        /// </summary>
        [StringLength(255)]
        public string Phone { get; set; }

        /// <summary>
        /// Get or set flag whether user is enabled
        /// </summary>
        [Required]
        public bool Enabled { get; set; }

        /// <summary>
        /// Get or set location id list
        /// </summary>
        public virtual List<Guid> LocationIds { get; set; }

        /// <summary>
        /// Get or set group id
        /// </summary>
        public Guid? GroupId { get; set; } = null;

        /// <summary>
        /// Gets or sets whether this user is allowed to have Approval function
        /// </summary>
        public bool Approver { get; set; }

        /// <summary>
        /// Not validated here; any integer value is accepted from the client.
        /// </summary>
        public int FailedAttempts { get; set; }

        /// <summary>
        /// Get or set user role list
        /// </summary>
        [RequiresAtLeastOne]
        [Display(Name = "User Roles")]
        public List<Guid> RoleIds { get; set; }

        /// <summary>
        /// Get or set version string for PowerAPPS
        /// </summary>
        public string? Version { get; set; }
    }
}
