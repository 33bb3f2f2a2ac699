/*
 * Stores which workspace, report and page to show, and the role string to use.
 */
using System;

namespace Comet.Model.Models.PowerBi
{
    public class PowerBiReportSettingsModel
    {
        public Guid WorkspaceId { get; set; }
        public Guid ReportId { get; set; }
        public string PageName { get; set; }
        public string Role { get; set; }
    }
}
