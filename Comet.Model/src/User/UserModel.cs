using Comet.Common.Permissions;
using Comet.Model.Group;
using Comet.Model.UserLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.User
{
    /// <summary>
    /// User Model
    /// </summary>
    public class UserModel : UserUpdateModel
    {
        /// <summary>
        /// Get or set UserId
        /// </summary>
        [Key]
        public Guid UserId { get; set; }

        /// <summary>
        /// Get concat firstname and lastname
        /// </summary>
        public string Fullname
        {
            // Null parts become empty strings, so a missing last name leaves a trailing space.
            get { return Firstname + " " + Lastname; }
        }

        /// <summary>
        /// Get concat firstname, lastname and email
        /// </summary>
        public string FullnameEmailAddress
        {
            get { return Firstname + " " + Lastname + " (" + EmailAddress + ")"; }
        }

        /// <summary>
        /// Get or set role description
        /// </summary>
        public string RoleDescription { get; set; }

        /// <summary>
        /// Get descriptive string for enabled flag
        /// </summary>
        public string EnabledDescription
        {
            get
            {
                // Maps the Enabled flag to "Yes" or "No" for display lists.
                if (!Enabled)
                {
                    return "No";
                }
                else
                    return "Yes";
            }
        }

        /// <summary>
        /// Get or set user last access date time
        /// </summary>
        public DateTime? Accessed { get; set; }

        /// <summary>
        /// Get or set user created date time
        /// </summary>
        [Required]
        public DateTime Created { get; set; }

        /// <summary>
        /// Get or set flag indicated whether user is deleted
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        /// Get or set group model
        /// </summary>
        public GroupModel Group { get; set; }

        /// <summary>
        /// Get or set user location list
        /// </summary>
        public List<UserLocationModel> UserLocations { get; set; }

        /// <summary>
        /// Get or set user role list
        /// </summary>
        public List<UserRoleModel> UserRoles { get; set; }

        /// <summary>
        /// Source list for LocationNames.
        /// </summary>
        public List<string>? LocationNameStrings { get; set; }
        /// <summary>
        /// Joins the names with a comma and space, for example "North, South"; a null or empty list
        /// gives an empty string rather than null.
        /// </summary>
        public string? LocationNames { get { return LocationNameStrings?.Count > 0 ? string.Join(", ", LocationNameStrings) : string.Empty; } }

        /// <summary>
        /// Nullable, so consumers must cope with a user whose permission set has not been filled
        /// in.
        /// </summary>
        public PermissionSet? Permissions { get; set; }

        /// <summary>
        /// Get or set version string for PowerAPPS
        /// </summary>
        public string? Version { get; set; }

        public string? Culture { get; set; }
    }

    /// <summary>
    /// User role model
    /// </summary>
    public class UserRoleModel
    {
        /// <summary>
        /// Get or set role id
        /// </summary>
        public Guid RoleId { get; set; }

        /// <summary>
        /// Get or set role name
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// Get or set invetigation permission
        /// </summary>
        public InvestigatePermissions InvestigatePermission { get; set; }
        /// <summary>
        /// Each permission field holds the role's rights for one application module.
        /// </summary>
        public AssuredPermissions AssuredPermission { get; set; }
        public ActionTrackerPermissions ActionTrackerPermission { get; set; }

        public IncidentManagementPermissions IncidentManagementPermission { get; set; }

        public ExpertExtensionPermissions ExpertExtensionPermission { get; set; }
    }
}
