using Comet.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Comet.Application.Assured.AssuredLite.Summary;

/// <summary>
/// Summary stage of the lite stepper: the COMET Lite summary of this investigation, shown in the lite
/// layout.
/// </summary>
[HasAssuredPermissions]
[Route("/assured-lite-summary/{InvestigationId:guid}")]
[Layout(typeof(AssuredLiteLayout))]
public class Summary : ComponentBase
{
    [Parameter]
    public Guid InvestigationId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CometLite.Summary.Summary>(0);
        builder.AddComponentParameter(1, nameof(InvestigationId), InvestigationId);
        builder.CloseComponent();
    }
}
