using Comet.Common.Permissions;

namespace Comet.Common
{
    /// <summary>
    /// Limits a page to users with any right in Investigate.
    /// </summary>
    public class HasInvestigationPermissionsAttribute : HasPermissionAttribute
    {
        public HasInvestigationPermissionsAttribute() : base((PermissionSet)InvestigatePermissions.All)
        {
        }
    }
}
