using Comet.Common.Permissions;

namespace Comet.Common
{
    /// <summary>
    /// Limits a page to users with administration of any module.
    /// </summary>
    public class HasAdminPermissionsAttribute : HasPermissionAttribute
    {
        public HasAdminPermissionsAttribute() : base(PermissionConstants.AdminPermissions)
        {
        }
    }
}
