/*
 * Defines the Investigate rights as 28 single-bit flags, bits 0 to 27, several with a second name
 * equal to the same bit, so testing either name tests one right.
 */
namespace Comet.Common.Permissions
{
    /// <summary>
    /// A role's rights in the Investigate module, one bit each (the roles page lists the single
    /// bits). Names the pages use for the same right share its bit.
    /// </summary>
    [Flags]
    public enum InvestigatePermissions
    {
        None = 0,
        Access = 1 << 0,
        /// <summary>
        /// An alias shares its target's value, so setting InvestigatePages also sets Access and the
        /// two can never differ; the same holds for each entry below assigned from another name.
        /// </summary>
        InvestigatePages = Access,
        NarrativesView = 1 << 1,
        WorkflowsView = 1 << 2,
        RawData = 1 << 3,
        CanCreateInvestigation = 1 << 4,
        investigationView = CanCreateInvestigation,
        Write = 1 << 5,
        WriteInvestigations = Write,
        WriteInvestigationSummary = 1 << 6,
        EditInformationOnly = WriteInvestigationSummary,
        Review = 1 << 7,
        ReviewInvestigations = Review,
        Approve = 1 << 8,
        ApproveInvestigations = Approve,
        ModuleAdmin = 1 << 9,
        ModuleAdministrator = ModuleAdmin,
        Admin = 1 << 10,
        accessAdmin = Admin,
        ViewAdministration = 1 << 11,
        InvestigateAdmin = 1 << 12,
        CanDeleteClearAllInvestigations = InvestigateAdmin,
        CanEnterDateAtCase = 1 << 13,
        EditTeamMembersAllCases = 1 << 14,
        ControlPanel_Investigations = 1 << 15,
        InvestigationsAssigned = 1 << 16,
        ManageInvestigationsAssigned = 1 << 17,
        ManageInvestigations = 1 << 18,
        ManageInvestigationsGroups = 1 << 19,
        ManageLocations = 1 << 20,
        IsInvestigateManager = 1 << 21,
        RoleAdmin = 1 << 22,
        ComplianceDocumentsAdmin = 1 << 23,
        EditCompanyInfo = 1 << 24,
        Admin_ManageTags = 1 << 25,
        CanEditConsequences = 1 << 26,
        ViewReports = 1 << 27,
        Reports = ViewReports,
        /// <summary>
        /// (1 &lt;&lt; 28) - 1 is 268435455, bits 0 to 27 all set; aliases add no bits, so All
        /// still covers every right exactly once.
        /// </summary>
        All = (1 << 28) - 1,
        AllInvestigatePermissions = All,
        InvestigatePermissionAll = All
    }
}
