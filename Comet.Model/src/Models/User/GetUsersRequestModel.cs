/*
 * Holds optional criteria for a user query by inspection type, incident type, location and
 * permission set; each can be left null.
 */
using System;
using Comet.Common.Permissions;

namespace Comet.Model.Models.User
{
    public class GetUsersRequestModel
    {
        public string InspectionType { get; set; }
        public string IncidentType { get; set; }
        public Guid? LocationId { get; set; }
        public PermissionSet? Permissions { get; set; }
    }
}
