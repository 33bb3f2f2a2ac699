/*
 * Renders one attachment image card: the picture, a featured marker when flagged, a drop-down
 * action menu, and an overlay that holds the name and, when expanded, an annotation box. State and
 * handlers live in the injected NewImageContainerViewModel. OnInitialized passes the parameters to
 * it and re-renders whenever it raises PropertyChanged. BuildRenderTree writes the markup by hand
 * with fixed sequence numbers so the renderer can diff successive passes, and each element carries
 * the scope attribute.
 */
using Comet.Resources.Common;
using Syncfusion.Blazor.SplitButtons;
using Syncfusion.Blazor.Inputs;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.ComponentModel;
using System.Linq.Expressions;
using Comet.Model.Models.Attachment;

namespace Comet.Shared.AttachmentsModal
{
    public class NewImageContainer : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute on every element so CSS scoped to this component matches
        /// its markup.
        /// </summary>
        private const string CssScope = "b-16p8o2eutx";

        /// <summary>
        /// Injection assigns the view model before OnInitialized runs; null! only satisfies the
        /// compiler until then.
        /// </summary>
        [Inject]
        private NewImageContainerViewModel ViewModel { get; set; } = null!;
        [Parameter]
        public EventCallback<AttachmentModelBase> OnDownload { get; set; }
        [Parameter]
        public EventCallback<AttachmentModelBase> OnToggleFeatured { get; set; }
        [Parameter]
        public EventCallback<AttachmentModelBase> OnSave { get; set; }
        [Parameter]
        public EventCallback<AttachmentModelBase> OnDelete { get; set; }
        [Parameter]
        public AttachmentModelBase? Image { get; set; }
        [Parameter]
        public bool ReadOnly { get; set; }

        protected override void OnInitialized()
        {
            // PropertyChanged may fire outside the renderer's synchronization context, so
            // InvokeAsync marshals StateHasChanged onto it.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };
            // This is the only place parameters reach the view model, so values the parent
            // supplies after initialization are not passed on from this class.
            ViewModel.Init(OnDownload, OnToggleFeatured, OnSave, OnDelete, Image, ReadOnly);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "image-container");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "img");
            // Every render dereferences ViewModel.Image, so the view model must hold an image by
            // the first render.
            builder.AddAttribute(4, "src", ViewModel.Image.Image);
            builder.AddAttribute(5, CssScope);
            builder.CloseElement();

            // The featured marker is a drop-down button with no items, used only to show an icon.
            if (ViewModel.Image.Featured)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "image-featured");
                builder.AddAttribute(8, CssScope);
                builder.OpenComponent<SfDropDownButton>(9);
                builder.AddComponentParameter(10, "CssClass", "e-caret-hide featured");
                builder.AddComponentParameter(11, "IconCss", "far fa-file");
                builder.AddComponentParameter(12, "IconPosition", SplitButtonIconPosition.Top);
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "image-menu");
            builder.AddAttribute(15, CssScope);
            builder.OpenComponent<SfDropDownButton>(16);
            builder.AddComponentParameter(17, "CssClass", "e-caret-hide custom");
            builder.AddComponentParameter(18, "IconCss", "e-icons e-more-horizontal-1");
            builder.AddComponentParameter(19, "IconPosition", SplitButtonIconPosition.Top);
            // The menu is built from nested render fragments. ItemSelected routes every item click
            // to ViewModel.OnSelect, and each item carries an Id string together with its icon and
            // text.
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(menuBuilder =>
            {
                menuBuilder.OpenComponent<DropDownButtonEvents>(21);
                menuBuilder.AddComponentParameter(22, "ItemSelected", EventCallback.Factory.Create<MenuEventArgs>(this, ViewModel.OnSelect));
                menuBuilder.CloseComponent();

                menuBuilder.OpenComponent<DropDownMenuItems>(24);
                menuBuilder.AddAttribute(25, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    itemsBuilder.OpenComponent<DropDownMenuItem>(26);
                    itemsBuilder.AddComponentParameter(27, "IconCss", "far fa-download");
                    itemsBuilder.AddComponentParameter(28, "Id", "download");
                    itemsBuilder.AddComponentParameter(29, "Text", Comet.Resources.Common.Common.Download);
                    itemsBuilder.CloseComponent();

                    // In read-only mode the toggle-featured item is omitted. Download and
                    // annotation stay available either way.
                    if (!ViewModel.ReadOnly)
                    {
                        itemsBuilder.OpenComponent<DropDownMenuItem>(30);
                        itemsBuilder.AddComponentParameter(31, "IconCss", "far fa-file");
                        itemsBuilder.AddComponentParameter(32, "Id", "toggleFeatured");
                        itemsBuilder.AddComponentParameter(33, "Text", ViewModel.ReportButtonText);
                        itemsBuilder.CloseComponent();
                    }

                    itemsBuilder.OpenComponent<DropDownMenuItem>(34);
                    itemsBuilder.AddComponentParameter(35, "IconCss", "far fa-pen");
                    itemsBuilder.AddComponentParameter(36, "Id", "addAnnotation");
                    itemsBuilder.AddComponentParameter(37, "Text", ViewModel.AnnotationButtonText);
                    itemsBuilder.CloseComponent();

                    // Delete is likewise offered only when the card is editable.
                    if (!ViewModel.ReadOnly)
                    {
                        itemsBuilder.OpenComponent<DropDownMenuItem>(38);
                        itemsBuilder.AddComponentParameter(39, "IconCss", "e-icons e-trash");
                        itemsBuilder.AddComponentParameter(40, "Id", "delete");
                        itemsBuilder.AddComponentParameter(41, "Text", Comet.Resources.Common.Common.Delete);
                        itemsBuilder.CloseComponent();
                    }
                }));
                menuBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(43, "div");
            // The overlay class switches between "overlay-expanded" and "overlay", and the chevron
            // below points down while the overlay is expanded.
            builder.AddAttribute(44, "class", ViewModel.OverlayExpanded ? "overlay-expanded" : "overlay");
            builder.AddAttribute(45, CssScope);

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "title-container");
            builder.AddAttribute(48, CssScope);
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "image-name");
            builder.AddAttribute(51, CssScope);
            builder.AddContent(52, ViewModel.Image.Name);
            builder.CloseElement();
            builder.OpenElement(54, "span");
            builder.AddAttribute(55, "class", "far " + (ViewModel.OverlayExpanded ? "fa-chevron-down" : "fa-chevron-up"));
            // The callback uses this component as receiver, so the component also re-renders after
            // ToggleOverlay completes.
            builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ToggleOverlay));
            builder.AddAttribute(57, CssScope);
            builder.CloseElement();
            builder.CloseElement();

            // The annotation box exists only while the overlay is expanded; collapsing the overlay
            // removes the textbox from the tree.
            if (ViewModel.OverlayExpanded)
            {
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "annotation");
                builder.AddAttribute(60, CssScope);
                builder.OpenComponent<SfTextBox>(61);
                // OnBlur notifies the view model when focus leaves the textbox. Readonly follows
                // the card's read-only flag, so the annotation is still visible there but cannot
                // be edited.
                builder.AddComponentParameter(62, "OnBlur", EventCallback.Factory.Create<FocusEventArgs>(this, ViewModel.OnBlur));
                builder.AddComponentParameter(63, "Multiline", true);
                builder.AddComponentParameter(64, "Readonly", ViewModel.ReadOnly);
                builder.AddComponentParameter(65, "CssClass", "annotation-input");
                builder.AddComponentParameter(66, "Placeholder", Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.AddAnnotation);
                builder.AddComponentParameter(67, "Value", ViewModel.Image.Annotation);
                // Together these three parameters form a two-way binding. Each change is written
                // straight into ViewModel.Image.Annotation, and the expression identifies that
                // field to the textbox.
                builder.AddComponentParameter(68, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.Image.Annotation = value));
                builder.AddComponentParameter(69, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Image.Annotation));
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Closes the overlay first and then the outer image container.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
