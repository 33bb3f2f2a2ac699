/*
 * Renders a 750px push sidebar on the right that hosts EEMenu for the current extension
 * investigation id. It renders only while the view model reports the sidebar visible and the
 * investigation as an extension investigation. OnInitialized wires the view model's change
 * notifications to re-rendering before Init subscribes, and Dispose releases those subscriptions.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Navigations;
using System;

namespace Comet.Application.Investigation.EeSidebar;

[Layout(typeof(MainLayout))]
public class EESidebar : ComponentBase, IDisposable
{
    [Inject]
    private EeSidebarViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // When either flag is false, nothing is emitted, so the sidebar leaves the render tree
        // entirely rather than rendering closed.
        if (!(ViewModel.Visible && ViewModel.ExtensionInvestigation))
            return;

        builder.OpenComponent<SfSidebar>(0);
        builder.AddComponentParameter(1, "ID", "ee-menu");
        builder.AddComponentParameter(2, "Type", SidebarType.Push);
        builder.AddComponentParameter(3, "HtmlAttributes", ViewModel.HtmlAttribute);
        builder.AddComponentParameter(4, "Width", "750px");
        builder.AddComponentParameter(5, "EnableGestures", false);
        builder.AddComponentParameter(6, "Position", SidebarPosition.Right);
        builder.AddComponentParameter(7, "CloseOnDocumentClick", true);
        builder.AddComponentParameter(8, "IsOpen", ViewModel.Visible);
        // A close caused by a document click writes false straight into Visible without going
        // through the toolbar service.
        builder.AddComponentParameter(9, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, value => ViewModel.Visible = value));
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(11, "div");
            content.AddAttribute(12, "class", "d-flex flex-column ee-menu");
            content.OpenComponent<EEMenu>(13);
            content.AddComponentParameter(14, "ExtensionInvestigationId", ViewModel.ExtensionInvestigationId);
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // InvokeAsync moves the re-render onto the renderer's context, because notifications can
        // arrive from observable callbacks. The handler is attached before Init so that values
        // pushed during subscription also trigger a render.
        ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
        ViewModel.Init();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }
}
