using Comet.Model.Report;
using Xunit;

namespace Comet.Tests.Model;

/// <summary>
/// The Assured statistics' chart of audits and the audit report's rows name an audit's inspection type by its text.
/// </summary>
public class InspectionTypeChartTests
{
    [Fact]
    public void StatisticsAndAuditReport_NameTheInspectionTypes()
    {
        var statistics = new AssuredStatisticsDataModel
        {
            Audits = new List<AuditReportModel>
            {
                new() { AuditTemplateInspectionType = "AUD" }, new() { AuditTemplateInspectionType = "INS" }, new() { AuditTemplateInspectionType = "INS" },
            },
        };

        Assert.Equal(new[] { ("Audit", 1), ("Inspection", 2) }, statistics.AuditsInspectionsChart.Select(c => (c.Category, c.Count)));
        Assert.Equal(new[] { "Audit", "Inspection", "Inspection" }, statistics.Audits.Select(a => a.InspectionType));
    }
}
