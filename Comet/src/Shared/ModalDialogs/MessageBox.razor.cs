/*
 * Shows a modal Syncfusion dialog with a title, a message and a single button, and closes through
 * the DialogSystem reference it is given. BuildRenderTree sets up the dialog and
 * BuildDialogContent fills the header and body. BuildButtons adds the button whose click calls
 * ModalDialogReference.Close. Title and ButtonText fall back to "Confirm" and "OK" when the caller
 * does not set them.
 */
#nullable disable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Popups;

namespace Comet.Shared.ModalDialogs
{
	public class MessageBox : ComponentBase
	{
		[Parameter]
		public DialogSystem.ModalDialogReference ModalDialogReference { get; set; }

		[Parameter]
		public string Message { get; set; }

		[Parameter]
		public string Title { get; set; } = "Confirm";

		[Parameter]
		public string ButtonText { get; set; } = "OK";

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<SfDialog>(0);
			builder.AddComponentParameter(1, "IsModal", true);
			// Visible is fixed to true, so the dialog shows for as long as this component is
			// rendered. With the close icon and Escape disabled below, the button is the only way
			// to dismiss it.
			builder.AddComponentParameter(2, "Visible", true);
			builder.AddComponentParameter(3, "Width", "600px");
			builder.AddComponentParameter(4, "MinHeight", "250px");
			builder.AddComponentParameter(5, "AllowPrerender", false);
			builder.AddComponentParameter(6, "ShowCloseIcon", false);
			builder.AddComponentParameter(7, "CloseOnEscape", false);
			builder.AddComponentParameter(8, "AllowDragging", true);
			builder.AddAttribute(9, "ChildContent", (RenderFragment)BuildDialogContent);
			builder.CloseComponent();
		}

		private void BuildDialogContent(RenderTreeBuilder builder)
		{
			builder.OpenComponent<DialogTemplates>(10);
			builder.AddAttribute(11, "Header", (RenderFragment)(header => header.AddContent(12, Title)));
			// Message is cast to MarkupString, so it is inserted as raw HTML rather than encoded
			// text; callers pass markup.
			builder.AddAttribute(13, "Content", (RenderFragment)(content => content.AddContent(14, (MarkupString)Message)));
			builder.CloseComponent();

			builder.OpenComponent<DialogButtons>(16);
			builder.AddAttribute(17, "ChildContent", (RenderFragment)BuildButtons);
			builder.CloseComponent();
		}

		private void BuildButtons(RenderTreeBuilder builder)
		{
			builder.OpenComponent<DialogButton>(18);
			builder.AddComponentParameter(19, "IsPrimary", true);
			builder.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
			builder.AddComponentParameter(21, "Content", ButtonText);
			builder.CloseComponent();
		}
	}
}
