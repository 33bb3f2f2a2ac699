/*
 * Shows a modal confirmation dialog with a title, message and two buttons, and reports the choice
 * through a ModalDialogReference passed in by the caller. OK closes the reference with a true
 * result; Cancel cancels it. The dialog stays visible while the component exists and offers no
 * close icon or Escape, so the buttons are the only way out.
 */
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.ModalDialogs
{
    public class ConfirmModal : ComponentBase
    {
        /// <summary>
        /// Must be set by whoever opens the dialog; both button handlers call into it without a
        /// check.
        /// </summary>
        [Parameter]
        public DialogSystem.ModalDialogReference ModalDialogReference { get; set; }

        /// <summary>
        /// Title, OkText and CancelText fall back to localized common strings when the caller
        /// passes nothing; Message has no default.
        /// </summary>
        [Parameter]
        public string Title { get; set; } = Resources.Common.Common.Confirm;

        [Parameter]
        public string Message { get; set; }

        [Parameter]
        public string OkText { get; set; } = Resources.Common.Common.OK;

        [Parameter]
        public string CancelText { get; set; } = Resources.Common.Common.Cancel;

        /// <summary>
        /// Despite the Async name this runs synchronously; it closes the dialog with an Ok result
        /// carrying true, the only value this dialog returns on confirmation.
        /// </summary>
        public void OnOkAsync()
        {
            ModalDialogReference.Close(Comet.DialogSystem.ModalDialogResult.Ok<bool>(true));
                
        }

        /// <summary>
        /// Cancel goes through the reference's Cancel path rather than Close, so the caller can
        /// tell a refusal from a confirmation.
        /// </summary>
        public void OnCancelAsync()
        {
            ModalDialogReference.Cancel();
        }
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Syncfusion.Blazor.Popups.SfDialog>(0);
            __builder.AddComponentParameter(1, "IsModal", true);
            // Visible is fixed to true, so showing and hiding is left to whatever mounts and
            // removes this component.
            __builder.AddComponentParameter(2, "Visible", true);
            __builder.AddComponentParameter(3, "Width", "600px");
            __builder.AddComponentParameter(4, "MinHeight", "250px");
            __builder.AddComponentParameter(5, "AllowPrerender", false);
            // With no close icon and Escape disabled, the two buttons below are the only ways to
            // dismiss the dialog.
            __builder.AddComponentParameter(6, "ShowCloseIcon", false);
            __builder.AddComponentParameter(7, "CloseOnEscape", false);
            __builder.AddComponentParameter(8, "AllowDragging", true);
            __builder.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<Syncfusion.Blazor.Popups.DialogTemplates>(10);
                __builder2.AddAttribute(11, "Header", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(12, Title);
                }));
                __builder2.AddAttribute(13, "Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(14, Message);
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(15, "\r\n\t");
                __builder2.OpenComponent<Syncfusion.Blazor.Popups.DialogButtons>(16);
                __builder2.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    // Cancel comes first and is not primary; OK, rendered second, is the primary
                    // button.
                    __builder3.OpenComponent<Syncfusion.Blazor.Popups.DialogButton>(18);
                    __builder3.AddComponentParameter(19, "IsPrimary", false);
                    __builder3.AddComponentParameter(20, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(OnCancelAsync)));
                    __builder3.AddComponentParameter(21, "Content", CancelText);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(22, "\r\n\t\t");
                    __builder3.OpenComponent<Syncfusion.Blazor.Popups.DialogButton>(23);
                    __builder3.AddComponentParameter(24, "IsPrimary", true);
                    __builder3.AddComponentParameter(25, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(OnOkAsync)));
                    __builder3.AddComponentParameter(26, "Content", OkText);
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    } // class
} // namespace
