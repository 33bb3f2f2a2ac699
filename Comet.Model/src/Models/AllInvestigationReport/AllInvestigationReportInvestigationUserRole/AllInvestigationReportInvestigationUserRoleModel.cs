/*
 * Role name for an investigation user and whether that role leads.
 */
namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportInvestigationUserRole;

public class AllInvestigationReportInvestigationUserRoleModel
{
    public string RoleName { get; set; }
    public bool IsLead { get; set; }
}
