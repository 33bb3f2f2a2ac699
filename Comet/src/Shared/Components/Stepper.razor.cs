/*
 * Draws a horizontal row of numbered NavLink steps from Links, with left and right arrow paddles
 * that scroll the row through JavaScript functions. After rendering, it measures the combined
 * width of the row's children through JavaScript and stores it. A style block then uses a
 * container query to hide the paddles once the container is wide enough to show every step.
 * Clicking a step raises OnStepClick with that link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Comet.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Comet.Shared.Components;

public class Stepper : ComponentBase
{
    [Parameter]
    public List<StepperLink> Links { get; set; }
    [Parameter]
    public EventCallback<StepperLink> OnStepClick { get; set; }
    [Inject]
    private IJSRuntime JS { get; set; }

    /// <summary>
    /// Captured on render and passed to the width-measuring JavaScript call; its Id stays null
    /// until the stepper div has actually been rendered.
    /// </summary>
    private ElementReference stepperContainer;
    /// <summary>
    /// Zero means "not measured yet", so a measurement that returns 0 is simply attempted again
    /// after the next render.
    /// </summary>
    private int stepperChildrenTotalWidth = 0;

    /// <summary>
    /// Both scroll handlers address the row by the element id "stepper", which must match the id
    /// set on the row div below.
    /// </summary>
    private async Task ScrollLeft()
    {
        await JS.InvokeVoidAsync("scrollLeft", "stepper");
    }

    private async Task ScrollRight()
    {
        await JS.InvokeVoidAsync("scrollRight", "stepper");
    }

    /// <summary>
    /// Measures once: the check skips work after a nonzero width is stored, and also skips it when
    /// Links was empty and no row element was captured.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (stepperChildrenTotalWidth == 0 && stepperContainer.Id != null)
        {
            var Width = await JS.InvokeAsync<double>("getContainerChildrenTotalWidth", stepperContainer);
            // The measured width is truncated to whole pixels for use in the CSS.
            stepperChildrenTotalWidth = (int)Width;
            // Re-rendering only when the width is nonzero keeps a 0 result from triggering a
            // render loop, while a real width is written into the style block.
            if (stepperChildrenTotalWidth != 0)
                await InvokeAsync(StateHasChanged);
        }
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // With no links, no row or paddles are drawn, but the style block below is still emitted.
        if (Links != null && Links.Any())
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "stepper-container");
            __builder.OpenElement(2, "i");
            __builder.AddAttribute(3, "class", "paddle left-paddle fas fa-arrow-circle-left primary-text");
            __builder.AddAttribute(4, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ScrollLeft));
            __builder.CloseElement();
            __builder.AddMarkupContent(5, "\r\n        ");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "id", "stepper");
            __builder.AddAttribute(8, "class", "stepper");
            __builder.AddElementReferenceCapture(9, __value => stepperContainer = __value);
            for (int i = 0; i < Links.Count; i++)
            {
                var link = Links[i];
                // Step numbers are 1-based, so the first link shows "1".
                var step = i + 1;
                int __seq5 = 10;
                __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(__seq5);
                // The lambda captures the per-iteration local link, so each step reports its own
                // link rather than whatever the loop variable holds at click time.
                __builder.AddComponentParameter(__seq5 + 1, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OnStepClick.InvokeAsync(link)));
                __builder.AddComponentParameter(__seq5 + 2, "class", link.Disabled ? "nav-link disabled" : "nav-link");
                // A null Route becomes an empty href.
                __builder.AddComponentParameter(__seq5 + 3, "href", (link.Route ?? ""));
                __builder.AddAttribute(__seq5 + 4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenElement(0, "span");
                    __builder2.AddAttribute(1, "class", "step");
                    __builder2.AddContent(2, step);
                    __builder2.CloseElement();
                    __builder2.AddContent(3, " ");
                    __builder2.AddContent(4, link.Title);
                }
                ));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(12, "\r\n        ");
            __builder.OpenElement(13, "i");
            __builder.AddAttribute(14, "class", "paddle right-paddle fas fa-arrow-circle-right primary-text");
            __builder.AddAttribute(15, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ScrollRight));
            __builder.CloseElement();
            __builder.CloseElement();
        }
        // Hides the paddles when the container is at least the children's width plus 32px. For
        // example, children totalling 600px give min-width 632px. Before measurement the width is
        // 0, so the threshold is just 32px.
        __builder.OpenElement(16, "style");
        __builder.AddContent(17, "@container (min-width: ");
        __builder.AddContent(18, stepperChildrenTotalWidth + 32);
        __builder.AddMarkupContent(19, "px) {\r\n        .paddle {\r\n            display: none;\r\n        }\r\n    }\r\n");
        __builder.CloseElement();
    }
}
