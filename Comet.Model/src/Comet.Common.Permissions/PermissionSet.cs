/*
 * Carries one flags value for each of five modules in a single value, so a check can name rights
 * from several modules at once; the explicit conversions build a set from one module's flags.
 */
namespace Comet.Common.Permissions
{
    /// <summary>
    /// Rights across the modules, one flags value per module. A single module's rights convert
    /// to a set explicitly, e.g. (PermissionSet)InvestigatePermissions.Approve.
    /// </summary>
    public struct PermissionSet
    {
        /// <summary>
        /// Being a struct, a PermissionSet is copied on assignment, and a property never set keeps
        /// its type's default value, which for the enums shown here is None.
        /// </summary>
        public InvestigatePermissions InvestigatePermission { get; set; }
        public AssuredPermissions AssuredPermission { get; set; }
        public ActionTrackerPermissions ActionTrackerPermission { get; set; }
        public IncidentManagementPermissions IncidentManagementPermission { get; set; }
        public ExpertExtensionPermissions ExpertExtensionPermission { get; set; }

        /// <summary>
        /// Each conversion fills only its own module's property; the other four properties stay at
        /// their defaults, so the result grants nothing outside that module.
        /// </summary>
        public static explicit operator PermissionSet(InvestigatePermissions permissions) =>
            new PermissionSet { InvestigatePermission = permissions };

        public static explicit operator PermissionSet(AssuredPermissions permissions) =>
            new PermissionSet { AssuredPermission = permissions };

        public static explicit operator PermissionSet(ActionTrackerPermissions permissions) =>
            new PermissionSet { ActionTrackerPermission = permissions };

        public static explicit operator PermissionSet(IncidentManagementPermissions permissions) =>
            new PermissionSet { IncidentManagementPermission = permissions };

        public static explicit operator PermissionSet(ExpertExtensionPermissions permissions) =>
            new PermissionSet { ExpertExtensionPermission = permissions };
    }
}
