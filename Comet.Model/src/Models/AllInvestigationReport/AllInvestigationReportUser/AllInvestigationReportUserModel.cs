/*
 * Report user with a group; Fullname joins first and last name with one space, and a null part
 * becomes empty text, leaving a space at that end.
 */
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportGroup;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportUser;

public class AllInvestigationReportUserModel
{
    public string Firstname { get; set; }
    public string Lastname { get; set; }
    public string Fullname => $"{this.Firstname} {this.Lastname}";

    public AllInvestigationReportGroupModel Group { get; set; }
}
