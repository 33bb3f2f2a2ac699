using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;

namespace Comet.Shared.Components;

/// <summary>
/// Icon only link button whose label appears as the tooltip rather than as visible text.
/// </summary>
public class CometActionButton : ComponentBase
{
    #region Parameters

    /// <summary>
    /// Icon CSS for this button
    /// </summary>
    [Parameter]
    public string IconClass { get; set; }

    /// <summary>
    /// The text of the button
    /// </summary>
    [Parameter]
    public string Label { get; set; }

    /// <summary>
    /// Action to be taken when icon is clicked
    /// </summary>
    [Parameter]
    public EventCallback<MouseEventArgs> OnClick { get; set; }

    #endregion

    /// <summary>
    /// Renders a link styled icon button with the label as its title
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "comet-action-button");
        builder.OpenComponent<SfButton>(2);
        builder.AddComponentParameter(3, "CssClass", "e-link");
        // The far prefix is always added, so IconClass should name only the icon; an empty
        // IconClass leaves just that prefix.
        builder.AddComponentParameter(4, "IconCss", "far " + IconClass);
        // The label goes to the title attribute, giving the hover tooltip.
        builder.AddComponentParameter(5, "title", Label);
        // The parent's callback is wrapped with this component as receiver, so this button
        // re-renders after each click.
        builder.AddComponentParameter(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
