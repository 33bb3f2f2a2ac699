namespace Comet.Common.Permissions
{
    /// <summary>
    /// Rights spanning modules that the navigation asks for.
    /// </summary>
    public static class PermissionConstants
    {
        /// <summary>
        /// Viewing the administration of any module.
        /// </summary>
        public static readonly PermissionSet AdminPermissions = new PermissionSet
        {
            InvestigatePermission = InvestigatePermissions.ViewAdministration,
            AssuredPermission = AssuredPermissions.ViewAdministration,
            IncidentManagementPermission = IncidentManagementPermissions.ViewAdministration
        };

        /// <summary>
        /// Administering users and roles.
        /// </summary>
        public static readonly PermissionSet UserAdminPermissions = new PermissionSet
        {
            InvestigatePermission = InvestigatePermissions.RoleAdmin,
            AssuredPermission = AssuredPermissions.UserAdmin
        };
    }
}
