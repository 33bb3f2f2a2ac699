/*
 * Layout for case workflow pages that nests inside the main layout, placing the case toolbar above
 * a scrolling container that holds the routed page body.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Comet.Application.IncidentManagement.Workflow;

[Layout(typeof(Comet.Shared.MainLayout))]
public class CaseLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<Toolbar.CaseToolbar>(1);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n    ");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "content-scrolling-container");
        builder.AddContent(5, Body);
        builder.CloseElement();
        builder.CloseElement();
    }
}
