/*
 * Draws the investigation page header from an injected view model: the investigation name, an edit
 * icon, the investigator count, optional sidebar and time-log buttons, and a drop-down of
 * investigation actions. Which buttons and menu items appear, and which are disabled, is read from
 * view model flags on each render. Clicks go straight to view model methods, and the component
 * re-renders whenever the view model raises PropertyChanged, so the view model holds the state and
 * the component only reflects it.
 */
using Comet.Application.ViewModels;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared;

public class InvestigationToolbar : ComponentBase
{
    [Inject] private InvestigationToolbarViewModel ViewModel { get; set; }
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "header");
        __builder.AddAttribute(1, "class", "investigation-toolbar");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "investigation-toolbar-container d-flex align-items-center justify-content-between mx-4");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "flex-row justify-content-start");
        __builder.OpenElement(6, "h1");
        __builder.AddAttribute(7, "class", "mr-2 truncated-title");
        // The h1 carries truncated-title, which the style block below keeps on one line and ends
        // with an ellipsis when the name is too long.
        __builder.AddContent(8, ViewModel.InvestigationName);
        __builder.CloseElement();
        // The pencil icon is only rendered when the view model is in edit mode; otherwise the h1
        // is the only child of this div.
        if (ViewModel.IsEdit)
        {
            __builder.OpenElement(9, "span");
            __builder.AddAttribute(10, "class", "far fa-pen primary-text mr-auto clickable-icon");
            __builder.AddAttribute(11, "title", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.EditInvestigation);
            // Clicking awaits EditInvestigation; because the callback's receiver is this
            // component, Blazor re-renders it once the task completes.
            __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(12, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(ViewModel.EditInvestigation)));
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(13, " \r\n        ");
        __builder.OpenElement(14, "div");
        __builder.AddAttribute(15, "class", "d-flex flex-row investigation-buttons");
        __builder.OpenElement(16, "span");
        __builder.AddAttribute(17, "class", "mr-4 d-flex m-auto pr-3 ml-auto");
        __builder.AddMarkupContent(18, "<span class=\"far fa-user-friends m-auto pr-2\"></span>\r\n                ");
        // The cast selects the object overload of AddContent, which writes the value's text; the
        // count is followed by a space and the localized investigators label, as in 3
        // investigators.
        __builder.AddContent(19, (object) ViewModel.NoInvestigators);
        __builder.AddContent(20, " ");
        __builder.AddContent(21, Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.investigators);
        __builder.CloseElement();
        // Each of the three optional buttons below is shown by its own view model flag, so any mix
        // of them can appear, always in this fixed order before the drop-down.
        if (ViewModel.ShowEeSidebarToggleButton)
        {
            __builder.OpenComponent<Syncfusion.Blazor.Buttons.SfButton>(22);
            // ToggleEeSidebar is bound as a synchronous action, unlike the time-log handler below,
            // which returns a task.
            __builder.AddComponentParameter(23, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(ViewModel.ToggleEeSidebar)));
            __builder.AddComponentParameter(24, "CssClass", "e-outline primary-link mr-3");
            __builder.AddComponentParameter(25, "Content", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.ExpertExtensions);
            __builder.CloseComponent();
        }
        if (ViewModel.ShowFindingsSidebarToggleButton)
        {
            __builder.OpenComponent<Syncfusion.Blazor.Buttons.SfButton>(26);
            __builder.AddComponentParameter(27, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(ViewModel.ToggleFindingSidebar)));
            __builder.AddComponentParameter(28, "CssClass", "e-outline primary-link mr-3");
            __builder.AddComponentParameter(29, "Content", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.AuditFindings);
            __builder.CloseComponent();
        }
        if (ViewModel.ShowTimeLogButton)
        {
            __builder.OpenComponent<Syncfusion.Blazor.Buttons.SfButton>(30);
            __builder.AddComponentParameter(31, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(ViewModel.ShowTimeLog)));
            __builder.AddComponentParameter(32, "CssClass", "e-outline mr-1");
            __builder.AddComponentParameter(33, "Content", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.TimeLog);
            __builder.CloseComponent();
        }
        // The actions drop-down is always rendered; its label is the localized InvestigationName
        // resource, not the investigation's own name shown in the h1.
        __builder.OpenComponent<Syncfusion.Blazor.SplitButtons.SfDropDownButton>(34);
        __builder.AddComponentParameter(35, "Content", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.InvestigationName);
        __builder.AddComponentParameter(36, "CssClass", "e-outline");
        __builder.AddComponentParameter(37, "id", "investigationdropdown");
        __builder.AddAttribute(38, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<Syncfusion.Blazor.SplitButtons.DropDownButtonEvents>(39);
            // Every menu item reports through this single ItemSelected callback; SelectDialog
            // receives the MenuEventArgs for whichever item was picked.
            __builder2.AddComponentParameter(40, "ItemSelected", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Syncfusion.Blazor.SplitButtons.MenuEventArgs>(this, new System.Func<Syncfusion.Blazor.SplitButtons.MenuEventArgs, System.Threading.Tasks.Task>(ViewModel.SelectDialog)));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(41, "\r\n            ");
            __builder2.OpenComponent<Syncfusion.Blazor.SplitButtons.DropDownMenuItems>(42);
            __builder2.AddAttribute(43, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<Syncfusion.Blazor.SplitButtons.DropDownMenuItem>(44);
                // Each item has a fixed Id string, the value that lets the shared selection
                // handler tell the items apart, so Ids need to stay unique and stable.
                __builder3.AddComponentParameter(45, "Id", "attachments");
                __builder3.AddComponentParameter(46, "Text", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.ViewAttachments);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(47, "\r\n                ");
                __builder3.OpenComponent<Syncfusion.Blazor.SplitButtons.DropDownMenuItem>(48);
                __builder3.AddComponentParameter(49, "Id", "investigators");
                __builder3.AddComponentParameter(50, "Text", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.ViewInvestigators);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(51, "\r\n                ");
                __builder3.OpenComponent<Syncfusion.Blazor.SplitButtons.DropDownMenuItem>(52);
                __builder3.AddComponentParameter(53, "Id", "chatbox");
                __builder3.AddComponentParameter(54, "Text", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.ViewChatbox);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(55, "\r\n                ");
                __builder3.OpenComponent<Syncfusion.Blazor.SplitButtons.DropDownMenuItem>(56);
                __builder3.AddComponentParameter(57, "Id", "report");
                __builder3.AddComponentParameter(58, "Text", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.DownloadReport);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(59, "\r\n                ");
                __builder3.OpenComponent<Syncfusion.Blazor.SplitButtons.DropDownMenuItem>(60);
                __builder3.AddComponentParameter(61, "Id", "summaryReport");
                __builder3.AddComponentParameter(62, "Text", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.DownloadSummaryReport);
                // The summary report can only be chosen once the investigation is closed: Disabled
                // is the negation of IsClosed, so an open investigation shows the item greyed out.
                __builder3.AddComponentParameter(63, "Disabled", !ViewModel.IsClosed);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(64, "\r\n                ");
                __builder3.OpenComponent<Syncfusion.Blazor.SplitButtons.DropDownMenuItem>(65);
                __builder3.AddComponentParameter(66, "Id", "audit");
                __builder3.AddComponentParameter(67, "Text", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.ViewAuditLog);
                __builder3.CloseComponent();
                // The delete item exists only for users the view model treats as investigate
                // admins; IsInvestigateAdmin is called again on every render of this menu.
                if (ViewModel.IsInvestigateAdmin())
                {
                    __builder3.OpenComponent<Syncfusion.Blazor.SplitButtons.DropDownMenuItem>(68);
                    __builder3.AddComponentParameter(69, "Id", "delete");
                    // Delete is the mirror of the summary report: enabled while open, disabled
                    // once closed; its label comes from the view model rather than a resource.
                    __builder3.AddComponentParameter(70, "Disabled", ViewModel.IsClosed);
                    __builder3.AddComponentParameter(71, "Text", ViewModel.DeleteButtonText);
                    __builder3.CloseComponent();
                }
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        // A horizontal rule closes the header below the toolbar row.
        __builder.AddMarkupContent(72, "\r\n    <hr>");
        __builder.CloseElement();
        __builder.AddMarkupContent(73, "\r\n\r\n\r\n");
        // This style element is not scoped, so its rules apply to matching classes anywhere in the
        // document while the toolbar is on screen.
        __builder.AddMarkupContent(74, "<style>\r\n    .add-team-button {\r\n        width: 100px !important;\r\n        bottom: 0px;\r\n        position: absolute;\r\n    }\r\n\r\n    .truncated-title {\r\n        width:100%;\r\n        white-space: nowrap;\r\n        overflow: hidden;\r\n        text-overflow: ellipsis;\r\n    }\r\n</style>");
    }

    protected override void OnInitialized()
    {
        // Same pattern as the stepper: attached before Init so state set during Init triggers a
        // re-render, with InvokeAsync keeping StateHasChanged on the renderer's context.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        ViewModel.Init();
    }
}
