/*
 * Shows a parameter text in a modal dialog with one button that closes the dialog through the
 * dialog reference passed in by the caller. BuildRenderTree sets up the dialog shell and hands its
 * content slot to BuildContent, which renders the text and the button. The dialog is always
 * visible and has no close icon.
 */
using Comet.DialogSystem;
using Comet.Resources.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Popups;

namespace Comet.Shared.Components
{
    /// <summary>
    /// Has no state of its own; both parameters are read on each render.
    /// </summary>
    public class InformationModal : ComponentBase
    {
        #region Parameters

        /// <summary>
        /// Handler to show/hide the modal
        /// </summary>
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        /// <summary>
        /// The information text shown in the modal
        /// </summary>
        [Parameter]
        public string Information { get; set; }
        #endregion

        /// <summary>
        /// Builds the dialog that shows the information and a close button
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "Width", "800");
            builder.AddComponentParameter(2, "IsModal", true);
            builder.AddComponentParameter(3, "Visible", true);
            builder.AddComponentParameter(4, "AllowPrerender", false);
            builder.AddComponentParameter(5, "ShowCloseIcon", false);
            builder.AddComponentParameter(6, "AllowDragging", true);
            builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<DialogTemplates>(8);
                dialogBuilder.AddComponentParameter(9, "Header", (RenderFragment)(headerBuilder => { }));
                // The method group becomes a RenderFragment, so BuildContent runs with the
                // dialog's own builder whenever the templates render their content.
                dialogBuilder.AddComponentParameter(10, "Content", (RenderFragment)BuildContent);
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the information text and the close button of the dialog
        /// </summary>
        private void BuildContent(RenderTreeBuilder contentBuilder)
        {
            contentBuilder.OpenElement(11, "div");
            contentBuilder.AddAttribute(12, "class", "content-container");
            contentBuilder.OpenElement(13, "p");
            // A string passed to AddContent is rendered as a text node, so any markup in
            // Information appears as literal text.
            contentBuilder.AddContent(14, Information);
            contentBuilder.CloseElement();
            contentBuilder.CloseElement();

            contentBuilder.OpenElement(15, "div");
            contentBuilder.AddAttribute(16, "class", "button-container");
            contentBuilder.OpenComponent<SfButton>(17);
            contentBuilder.AddComponentParameter(18, "Content", "Close");
            contentBuilder.AddComponentParameter(19, "IsPrimary", true);
            // The delegate is bound to ModalDialogReference at render time, so the reference must
            // be set before the first render, or building this delegate throws a
            // NullReferenceException.
            contentBuilder.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
            contentBuilder.CloseComponent();
            contentBuilder.CloseElement();
        }
    }
}
