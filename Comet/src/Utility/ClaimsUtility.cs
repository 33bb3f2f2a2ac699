/*
 * Holds the signed-in ClaimsPrincipal given to SetClaims and reads single claims from it: identity
 * strings by claim type, and per-module permission flags parsed from the numeric claim named after
 * the matching PermissionSet property. Every read goes through FindValue. Before SetClaims is
 * called, or when a claim is absent, strings come back null and flags come back 0, which grants
 * nothing. The single-module HasPermissions overloads cast their flags to a PermissionSet and
 * reuse the full check.
 */
using System.Security.Claims;
using Comet.Common.Permissions;

namespace Comet.Utility
{
    /// <summary>
    /// The signed-in user's claims, as ApiAuthenticationStateProvider last set them. Permissions
    /// come as one claim per module holding that module's flags as a number.
    /// </summary>
    public class ClaimsUtility
    {
        private ClaimsPrincipal user;

        public string UserId => FindValue("unique_name");

        public string Name => FindValue("name");

        public string Email => FindValue("email");

        public void SetClaims(ClaimsPrincipal user)
        {
            this.user = user;
        }

        /// <summary>
        /// True when the user holds any of the asked rights in any module.
        /// </summary>
        public bool HasPermissions(PermissionSet permissions)
        {
            // Each module's stored number is cast to its enum and masked with the asked flags, and
            // the modules are joined by OR, so one shared bit anywhere is enough. For example,
            // stored 6 against asked 4 gives 4, so true; against asked 1 it gives 0. Asking for no
            // flags in a module never matches there, since x & 0 is 0.
            return ((InvestigatePermissions)ReadFlags(nameof(PermissionSet.InvestigatePermission)) & permissions.InvestigatePermission) != 0
                || ((AssuredPermissions)ReadFlags(nameof(PermissionSet.AssuredPermission)) & permissions.AssuredPermission) != 0
                || ((ActionTrackerPermissions)ReadFlags(nameof(PermissionSet.ActionTrackerPermission)) & permissions.ActionTrackerPermission) != 0
                || ((IncidentManagementPermissions)ReadFlags(nameof(PermissionSet.IncidentManagementPermission)) & permissions.IncidentManagementPermission) != 0
                || ((ExpertExtensionPermissions)ReadFlags(nameof(PermissionSet.ExpertExtensionPermission)) & permissions.ExpertExtensionPermission) != 0;
        }

        public bool HasPermissions(InvestigatePermissions permissions) => HasPermissions((PermissionSet)permissions);

        public bool HasPermissions(AssuredPermissions permissions) => HasPermissions((PermissionSet)permissions);

        public bool HasPermissions(ActionTrackerPermissions permissions) => HasPermissions((PermissionSet)permissions);

        public bool HasPermissions(IncidentManagementPermissions permissions) => HasPermissions((PermissionSet)permissions);

        public bool HasPermissions(ExpertExtensionPermissions permissions) => HasPermissions((PermissionSet)permissions);

        private string FindValue(string claimType)
        {
            return user?.FindFirst(claimType)?.Value;
        }

        private long ReadFlags(string claimType)
        {
            // A missing, empty or non-numeric claim, or one too large for a long, fails TryParse
            // and so counts as 0, meaning no flags.
            return long.TryParse(FindValue(claimType), out var flags) ? flags : 0;
        }
    }
}
