using Comet.Common;
using Comet.Common.Permissions;

namespace Comet.Blazor.Common.Common
{
    /// <summary>
    /// Limits a page to users with any right in Incident Management.
    /// </summary>
    public class HasIncidentManagementPermissionsAttribute : HasPermissionAttribute
    {
        public HasIncidentManagementPermissionsAttribute() : base((PermissionSet)IncidentManagementPermissions.All)
        {
        }
    }
}
