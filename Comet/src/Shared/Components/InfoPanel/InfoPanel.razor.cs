/*
 * Draws one flex row with an exclamation-circle icon followed by the Content text. Type is
 * appended to the container's class list and, prefixed with "icon-", to the icon's classes, so the
 * single value styles both the panel and its icon.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace Comet.Shared.Components.InfoPanel;

public class InfoPanel : ComponentBase
{
    [Parameter]
    public string Content { get; set; }

    [Parameter]
    public string Type { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // A null Type adds nothing, leaving just "d-flex align-items-center panel-container " as
        // the class list.
        __builder.AddAttribute(1, "class", "d-flex align-items-center panel-container " + Type);
        __builder.OpenElement(2, "span");
        __builder.AddAttribute(3, "class", "fas fa-exclamation-circle icon icon-" + Type);
        __builder.CloseElement();
        __builder.AddMarkupContent(4, "\r\n    ");
        __builder.OpenElement(5, "span");
        __builder.AddContent(6, Content);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
