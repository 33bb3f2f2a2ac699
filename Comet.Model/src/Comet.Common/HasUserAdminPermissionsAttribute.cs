using Comet.Common.Permissions;

namespace Comet.Common
{
    /// <summary>
    /// Limits a page to users with user and role administration.
    /// </summary>
    public class HasUserAdminPermissionsAttribute : HasPermissionAttribute
    {
        public HasUserAdminPermissionsAttribute() : base(PermissionConstants.UserAdminPermissions)
        {
        }
    }
}
