/*
 * Routable page, gated by the incident management reporting permission, whose whole render is one
 * full-page Power BI report component told to show the report named IncidentManagementReport.
 */
using Comet.Application.PowerBi;
using Comet.Common;
using Comet.Common.Permissions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Comet.Application.IncidentManagement.Reporting;

[HasPermission(IncidentManagementPermissions.Reporting)]
[Layout(typeof(Comet.Shared.MainLayout))]
[Route("/incidentmanagement/reporting")]
public class IncidentManagementReport : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FullPagePowerBiReport>(0);
        builder.AddComponentParameter(1, "ReportName", "IncidentManagementReport");
        builder.CloseComponent();
    }
}
