/*
 * Renders an empty-result block: a fixed image, a centred heading, a muted message line and an
 * optional Actions fragment. All of these sit in one container whose classes are "no-results" plus
 * CssClass. When Title is null, the heading is built from two localized strings with ResultType
 * placed between them.
 */
using Comet.Resources.InvestigateModule.Investigation.Investigation;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Components;

// After the namespace, so that Investigation names the resource class, not the Comet.Investigation namespace.
using Investigation = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

public class NoResults : ComponentBase
{
    [Parameter]
    public string ResultType { get; set; }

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
        // A null CssClass leaves the class list as "no-results " with nothing added.
        __builder.AddAttribute(1, "class", "no-results " + CssClass);
        __builder.AddMarkupContent(2, "<img src=\"_content/Comet.Application/images/no-results.png\" class=\"mb-3\" height=\"128\">\r\n    ");
        __builder.OpenElement(3, "h1");
        __builder.AddAttribute(4, "class", "text-center h5");
        // An explicit Title wins, even an empty one; only a null Title falls back to the localized
        // sentence around ResultType.
        __builder.AddContent(5, Title ?? $"{Investigation.NoResult} {ResultType} {Investigation.FoundResult}");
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
