/*
 * Renders a Bootstrap-style spinner div with a status role and screen-reader text, whose classes
 * are built by ClassNames from IsPrimary and CssClass.
 */
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Components.Spinner;

public class CometInlineSpinner : ComponentBase
{
    [Parameter]
    public string CssClass { get; set; }

    [Parameter]
    public bool IsPrimary { get; set; } = false;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", ClassNames());
        __builder.AddAttribute(2, "role", "status");
        __builder.AddMarkupContent(3, "<span class=\"sr-only\">Loading...</span>");
        __builder.CloseElement();
    }

    /// <summary>
    /// For example, IsPrimary true and CssClass "mx-2" give "spinner-border comet-inline-spinner
    /// comet-inline-spinner--primary mx-2"; a null or empty CssClass adds no trailing space.
    /// </summary>
    private string ClassNames()
    {
        return "spinner-border comet-inline-spinner" + 
               (IsPrimary ? " comet-inline-spinner--primary" : string.Empty) +
               (!string.IsNullOrEmpty(CssClass) ? " " + CssClass : string.Empty);
    }
}
