/*
 * Report entry linking a user to an investigation with a role; the display properties read through
 * the nested User and InvestigationRole and fall back to fixed values when either is null.
 */
using System;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportInvestigationUserRole;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportUser;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportInvestigationUser;

public class AllInvestigationReportInvestigationUserModel
{
    public Guid InvestigationUserId { get; set; }
    public Guid UserId { get; set; }
    public Guid InvestigationUserRoleId { get; set; }
    /// <summary>
    /// Name falls back to N/A, while GroupName and RoleString fall back to empty text and isLead to
    /// false.
    /// </summary>
    public string Name => this.User == null ? "N/A" : this.User.Fullname;
    public string GroupName => this.User == null || this.User.Group == null ? string.Empty : this.User.Group.Name;
    public string RoleString => this.InvestigationRole == null ? string.Empty : this.InvestigationRole.RoleName;
    public bool isLead => this.InvestigationRole == null ? false : this.InvestigationRole.IsLead;

    public AllInvestigationReportInvestigationUserRoleModel InvestigationRole { get; set; }
    public AllInvestigationReportUserModel User { get; set; }
}
