/*
 * Defines the Incident Management rights as 21 single-bit flags, bits 0 to 20, combined with | and
 * tested with &.
 */
namespace Comet.Common.Permissions
{
    /// <summary>
    /// A role's rights in the Incident Management module, one bit each.
    /// </summary>
    [Flags]
    public enum IncidentManagementPermissions
    {
        None = 0,
        GeneralAccess = 1 << 0,
        Read = 1 << 1,
        MyActions = 1 << 2,
        Write = 1 << 3,
        CaseWrite = 1 << 4,
        CaseApprove = 1 << 5,
        CaseAdmin = 1 << 6,
        InjuryManagement = 1 << 7,
        IncidentManagementManagement = 1 << 8,
        IncidentManagementGlobalWrite = 1 << 9,
        IncidentManagementGlobalApproval = 1 << 10,
        IncidentManagementGlobalAdmin = 1 << 11,
        Reporting = 1 << 12,
        ViewReports = 1 << 13,
        ConfigurationEdit = 1 << 14,
        AdminSettings = 1 << 15,
        AdminManageSystemSettings = 1 << 16,
        ViewAdministration = 1 << 17,
        ModuleAdmin = 1 << 18,
        Administrator = 1 << 19,
        SystemAdmin = 1 << 20,
        /// <summary>
        /// (1 &lt;&lt; 21) - 1 is 2097151, bits 0 to 20 all set; a new right needs the next bit and
        /// a larger shift here, or All will not include it.
        /// </summary>
        All = (1 << 21) - 1,
        AllIncidentManagementPermissions = All,
        IncidentManagementPermissionAll = All
    }
}
