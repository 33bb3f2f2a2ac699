using Comet.Common.Permissions;

namespace Comet.Common
{
    /// <summary>
    /// Limits a page to users with any right in Assured.
    /// </summary>
    public class HasAssuredPermissionsAttribute : HasPermissionAttribute
    {
        public HasAssuredPermissionsAttribute() : base((PermissionSet)AssuredPermissions.All)
        {
        }
    }
}
