using Comet.Model.Models.PowerBi;
using Comet.RestServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Comet.Application.PowerBi;

/// <summary>
/// Fills the page with the analytics report stored under ReportName: its settings are read, an
/// embed token is asked for, and the report's embed address is shown in a frame.
/// </summary>
public class FullPagePowerBiReport : ComponentBase
{
    [Parameter] public string ReportName { get; set; }

    [Inject] private IPowerBiRestService PowerBiRestService { get; set; }

    private EmbedTokenModel embedToken;

    protected override async Task OnParametersSetAsync()
    {
        var settings = await PowerBiRestService.GetPowerBiReportSettings(ReportName);

        if (settings is null)
        {
            return;
        }

        embedToken = await PowerBiRestService.GetEmbedToken(new EmbedTokenRequest
        {
            WorkspaceId = settings.WorkspaceId,
            ReportId = settings.ReportId,
            Role = settings.Role
        });
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "full-page-report");
        if (embedToken?.Report?.EmbedUrl is not null)
        {
            builder.OpenElement(2, "iframe");
            builder.AddAttribute(3, "title", ReportName);
            builder.AddAttribute(4, "src", embedToken.Report.EmbedUrl);
            builder.AddAttribute(5, "class", "w-100 h-100 border-0");
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
