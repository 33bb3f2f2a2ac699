/*
 * Renders a warning block: a fixed warning image, a centred Title heading, a muted Message line
 * and an optional Actions fragment. All of these sit in one container whose classes are "warning"
 * plus CssClass. Unlike NoResults, there is no fallback heading, so a null Title leaves the
 * heading empty.
 */
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Components;

public class Warning : ComponentBase
{
    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string Message { get; set; }

    [Parameter]
    public string CssClass { get; set; }

    [Parameter]
    public RenderFragment Actions { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // A null CssClass leaves the class list as "warning " with nothing added.
        __builder.AddAttribute(1, "class", "warning " + CssClass);
        __builder.AddMarkupContent(2, "<img src=\"_content/Comet.Application/images/warning.png\" class=\"mb-3\" height=\"128\">\r\n    ");
        __builder.OpenElement(3, "h1");
        __builder.AddAttribute(4, "class", "text-center h5");
        __builder.AddContent(5, Title);
        __builder.CloseElement();
        __builder.AddMarkupContent(6, "\r\n    ");
        __builder.OpenElement(7, "p");
        __builder.AddAttribute(8, "class", "text-center text-muted");
        __builder.AddContent(9, Message);
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\r\n    ");
        // Actions is rendered last, beneath the message, so the caller can place buttons or links
        // inside the same block.
        __builder.AddContent(11, Actions);
        __builder.CloseElement();
    }
}
