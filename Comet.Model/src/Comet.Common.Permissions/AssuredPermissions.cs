/*
 * Defines the Assured module's rights as 24 single-bit flags, bits 0 to 23, so a role's rights
 * combine with | and are tested with & or HasFlag.
 */
namespace Comet.Common.Permissions
{
    /// <summary>
    /// A role's rights in the Assured module, one bit each.
    /// </summary>
    [Flags]
    public enum AssuredPermissions
    {
        None = 0,
        Access = 1 << 0,
        Read = 1 << 1,
        Create = 1 << 2,
        AssuredWrite = 1 << 3,
        Annotate = 1 << 4,
        CanEditAssuredEvidence = 1 << 5,
        ManageAudits = 1 << 6,
        ResetAudit = 1 << 7,
        AssuredReview = 1 << 8,
        AssuredApprove = 1 << 9,
        CanEditTemplate = 1 << 10,
        TemplateEditor = 1 << 11,
        FieldsView = 1 << 12,
        WorkflowsView = 1 << 13,
        Logs = 1 << 14,
        ShowAssuredReportingPage = 1 << 15,
        ViewAssuranceStatistics = 1 << 16,
        ViewAdministration = 1 << 17,
        UserAdmin = 1 << 18,
        Admin = 1 << 19,
        Administrator = 1 << 20,
        AssuredAdmin = 1 << 21,
        AdminModule = 1 << 22,
        AssuredModuleAdmin = 1 << 23,
        /// <summary>
        /// (1 &lt;&lt; 24) - 1 is 16777215, every one of the 24 bits set, so All holds each right
        /// above; the two names after it are the same value.
        /// </summary>
        All = (1 << 24) - 1,
        AllAssuredPermissions = All,
        AssuredPermissionAll = All
    }
}
