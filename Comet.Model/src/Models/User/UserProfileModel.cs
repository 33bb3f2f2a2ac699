/*
 * Describes a user's profile, role, flags, group and assigned locations, and derives display
 * strings from them on each read. UserRole, in the same file, is a plain key and value pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Comet.Model.Group;
using Comet.Model.UserLocation;

namespace Comet.Model.Models.User
{
    public class UserProfileModel
    {
        public Guid UserId { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Fullname => $"{Firstname} {Lastname}";
        public string FullnameEmailAddress => $"{Firstname} {Lastname} ({EmailAddress})";
        public string EmailAddress { get; set; }
        public string CountryCode { get; set; }
        public string Phone { get; set; }
        public string Role { get; set; }
        public string RoleDescription { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Shows Yes when Enabled is true and No otherwise.
        /// </summary>
        public string EnabledDescription => !Enabled ? "No" : "Yes";
        public bool Approver { get; set; }
        public bool Classifier { get; set; }
        public Guid? GroupId { get; set; }
        public GroupModel Group { get; set; }

        // maps to the UserLocation table - what locations the user is assigned to
        public virtual List<UserLocationModel> UserLocations { get; set; }
        /// <summary>
        /// Builds a new list from UserLocations on each read and is null when UserLocations is
        /// null.
        /// </summary>
        public virtual List<Guid> LocationIds => UserLocations?.Select(x => x.LocationId).ToList();

        /// <summary>
        /// Location account target location names, for viewing only.
        /// </summary>
        public List<string> LocationNameStrings { get; set; }
        /// <summary>
        /// Joins the names with a comma and a space, so A and B give "A, B"; a null or empty list
        /// gives an empty string.
        /// </summary>
        public string LocationNames => LocationNameStrings?.Any() == true ? string.Join(", ", LocationNameStrings) : string.Empty;
    }

    public class UserRole
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
