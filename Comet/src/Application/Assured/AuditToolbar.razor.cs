/*
 * Renders the audit page header: the title, an icon that opens the terms of reference, a circular
 * completion gauge and an Audit drop-down of further actions. Every displayed value and click
 * handler comes from an injected view model. That view model is initialised once, re-renders the
 * header through PropertyChanged and is disposed with the component. Menu choices are not handled
 * here: every item reports through one ItemSelected callback, and the items are told apart only by
 * their Id.
 */
using Comet.Model.NotepadRootMap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.ProgressBar;
using Syncfusion.Blazor.SplitButtons;
using System;
using Comet.Shared;

namespace Comet.Application.Assured
{
    [Layout(typeof(MainLayout))]
    public class AuditToolbar : ComponentBase, IDisposable
    {
        [Inject] private AuditToolbarViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            ViewModel.Init();
        }

        /// <summary>
        /// Builds the header tree by hand. Each sequence number must stay fixed and distinct within
        /// its fragment so the renderer can match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "header");
            builder.AddAttribute(1, "class", "investigation-toolbar");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex align-items-center px-4");

            builder.OpenElement(4, "h1");
            builder.AddAttribute(5, "class", "mr-2");
            builder.AddContent(6, ViewModel.Title);
            builder.CloseElement();
            builder.AddMarkupContent(7, "       \r\n        ");

            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", "far fa-file-plus primary-text mr-auto clickable-icon");
            builder.AddAttribute(10, "title", "Terms of Reference");
            // Created with this as receiver, so the header re-renders once ShowTORModal has run.
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowTORModal));
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n        ");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "mr-4");
            // The caption colour is written inline and is the same value as ProgressColor below,
            // so the label and the ring match.
            builder.AddMarkupContent(15, "<span style=\"color: #DF6D2E\">Completion Status</span>\r\n            ");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "d-inline-block");
            builder.OpenComponent<SfProgressBar>(18);
            builder.AddComponentParameter(19, "Type", ProgressType.Circular);
            // PercentComplete is cast to double to match Minimum and Maximum. With the range 0 to
            // 100, a value of 45 fills 45% of the ring.
            builder.AddComponentParameter(20, "Value", (double)ViewModel.PercentComplete);
            builder.AddComponentParameter(21, "Width", "80px");
            builder.AddComponentParameter(22, "Height", "80px");
            builder.AddComponentParameter(23, "Minimum", 0d);
            builder.AddComponentParameter(24, "Maximum", 100d);
            builder.AddComponentParameter(25, "ProgressColor", "#DF6D2E");
            builder.AddComponentParameter(26, "TrackThickness", 5d);
            builder.AddComponentParameter(27, "ProgressThickness", 5d);
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(progressBuilder =>
            {
                progressBuilder.OpenComponent<ProgressBarAnimation>(29);
                progressBuilder.AddComponentParameter(30, "Enable", true);
                // The fill animates over 2000 ms and starts with no delay.
                progressBuilder.AddComponentParameter(31, "Duration", 2000);
                progressBuilder.AddComponentParameter(32, "Delay", 0);
                progressBuilder.CloseComponent();
                progressBuilder.AddMarkupContent(33, "\r\n                    ");
                progressBuilder.OpenComponent<ProgressBarAnnotations>(34);
                progressBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(annotationsBuilder =>
                {
                    annotationsBuilder.OpenComponent<ProgressBarAnnotation>(36);
                    annotationsBuilder.AddAttribute(37, "ContentTemplate", (RenderFragment)(templateBuilder =>
                    {
                        templateBuilder.OpenElement(38, "span");
                        templateBuilder.AddAttribute(39, "style", "font-size:12px;");
                        templateBuilder.OpenElement(40, "span");
                        // The text inside the ring comes from PercentCompleteString rather than
                        // PercentComplete, so the view model decides the number's formatting; only
                        // the percent sign is added here.
                        templateBuilder.AddContent(41, ViewModel.PercentCompleteString);
                        templateBuilder.AddContent(42, "%");
                        templateBuilder.CloseElement();
                        templateBuilder.CloseElement();
                    }));
                    annotationsBuilder.CloseComponent();
                }));
                progressBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(43, "\r\n        ");

            builder.OpenComponent<SfDropDownButton>(44);
            builder.AddComponentParameter(45, "Content", "Audit");
            builder.AddComponentParameter(46, "CssClass", "e-outline");
            builder.AddComponentParameter(47, "id", "auditdropdown");
            builder.AddAttribute(48, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.OpenComponent<DropDownButtonEvents>(49);
                // One callback serves every menu item. The Ids attachments, report, audit and
                // delete are what distinguish the selected item in the MenuEventArgs, so renaming
                // an Id changes what the handler receives.
                buttonBuilder.AddComponentParameter(50, "ItemSelected", EventCallback.Factory.Create<MenuEventArgs>(this, ViewModel.SelectDialog));
                buttonBuilder.CloseComponent();
                buttonBuilder.AddMarkupContent(51, "\r\n            ");
                buttonBuilder.OpenComponent<DropDownMenuItems>(52);
                buttonBuilder.AddAttribute(53, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    itemsBuilder.OpenComponent<DropDownMenuItem>(54);
                    itemsBuilder.AddComponentParameter(55, "Id", "attachments");
                    itemsBuilder.AddComponentParameter(56, "Text", "View Attachments");
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(57, "\r\n                ");
                    itemsBuilder.OpenComponent<DropDownMenuItem>(58);
                    itemsBuilder.AddComponentParameter(59, "Id", "report");
                    itemsBuilder.AddComponentParameter(60, "Text", "Download Report");
                    itemsBuilder.CloseComponent();
                    itemsBuilder.AddMarkupContent(61, "\r\n                ");
                    itemsBuilder.OpenComponent<DropDownMenuItem>(62);
                    itemsBuilder.AddComponentParameter(63, "Id", "audit");
                    itemsBuilder.AddComponentParameter(64, "Text", "View Audit Log");
                    itemsBuilder.CloseComponent();
                    // The delete entry is added only when IsAssuredAdmin is true. Even then it is
                    // disabled while CanDeleteRestore is false, and its label is read from
                    // DeleteRestoreButtonText on every render.
                    if (ViewModel.IsAssuredAdmin)
                    {
                        itemsBuilder.OpenComponent<DropDownMenuItem>(65);
                        itemsBuilder.AddComponentParameter(66, "Id", "delete");
                        itemsBuilder.AddComponentParameter(67, "Disabled", !ViewModel.CanDeleteRestore);
                        itemsBuilder.AddComponentParameter(68, "Text", ViewModel.DeleteRestoreButtonText);
                        itemsBuilder.CloseComponent();
                    }
                }));
                buttonBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
            // The rule is emitted after the inner row div closes, so it sits inside the header,
            // below the toolbar row.
            builder.AddMarkupContent(69, "\r\n    <hr>");
            builder.CloseElement();
        }

        /// <summary>
        /// Disposes the view model together with this component; the null-conditional skips the
        /// call if ViewModel was never assigned.
        /// </summary>
        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
