/*
 * Routable page for an audit's action tracker: it renders one scrolling container and places
 * AuditActionTrackerTable inside it, passing on the AuditId from the route, which must parse as a
 * Guid.
 */
namespace Comet.Application.Assured.AuditActionTracker;

using Comet.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;


[HasAssuredPermissions]
[Layout(typeof(AuditLayout))]
[Route("/assured/audit-action-tracker/{AuditId:guid}")]
public class AuditActionTracker : ComponentBase
{
    [Parameter] 
    public Guid AuditId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "content-scrolling-container investigation-action-tracker-container");
        builder.OpenComponent<AuditActionTrackerTable>(2);
        builder.AddComponentParameter(3, "AuditId", AuditId);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
