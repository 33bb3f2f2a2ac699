using Comet.Common.Permissions;
using Microsoft.AspNetCore.Authorization;

namespace Comet.Common
{
    /// <summary>
    /// Limits a page to users who hold any of the given rights. The rights travel in Policy as
    /// "Permissions:" and the five module flags (Investigate, Assured, ActionTracker,
    /// IncidentManagement, ExpertExtension); the client's PermissionPolicyProvider reads them back.
    /// </summary>
    public class HasPermissionAttribute : AuthorizeAttribute
    {
        public const string PolicyPrefix = "Permissions:";

        public HasPermissionAttribute(InvestigatePermissions permissions) : this((PermissionSet)permissions)
        {
        }

        public HasPermissionAttribute(AssuredPermissions permissions) : this((PermissionSet)permissions)
        {
        }

        public HasPermissionAttribute(ActionTrackerPermissions permissions) : this((PermissionSet)permissions)
        {
        }

        public HasPermissionAttribute(IncidentManagementPermissions permissions) : this((PermissionSet)permissions)
        {
        }

        protected HasPermissionAttribute(PermissionSet permissions)
        {
            Policy = PolicyPrefix + string.Join(",",
                (long)permissions.InvestigatePermission,
                (long)permissions.AssuredPermission,
                (long)permissions.ActionTrackerPermission,
                (long)permissions.IncidentManagementPermission,
                (long)permissions.ExpertExtensionPermission);
        }
    }
}
