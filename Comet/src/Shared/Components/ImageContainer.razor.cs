using Comet.Model.Models.Attachment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Comet.Model.InvestigationDocument;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Inputs;
using System.Linq.Expressions;

namespace Comet.Shared.Components
{
	/// <summary>
	/// One image tile; its caption can be edited, and it raises callbacks for featuring, deleting
	/// and updating that the parent handles.
	/// </summary>
	public class ImageContainer : ComponentBase, IDisposable
	{		
		#region Parameters

		/// <summary>
		/// Tells component if Model can be edited or not
		/// </summary>
		[Parameter]
		public bool IsClosed { get; set; } = false;
		/// <summary>
		/// Tells component if Model can be edited or not
		/// </summary>
		[Parameter]
		public bool IsArchived { get; set; } = false;
		/// <summary>
		/// Tells component if Model can be edited or not
		/// </summary>
		[Parameter]
		public bool IsDeleted { get; set; } = false;

		/// <summary>
		/// The image model bound to this container
		/// </summary>
		[Parameter]
		public InvestigationDocumentModel Model { get; set; }

		/// <summary>
		/// The event callback when image is featured
		/// </summary>
		[Parameter]
		public EventCallback<InvestigationDocumentModel> FeatureImage { get; set; }

		/// <summary>
		/// The event callback when image is deleted
		/// </summary>
		[Parameter]
		public EventCallback<InvestigationDocumentModel> DeleteImage { get; set; }

		/// <summary>
		/// The event callback when image is opened/evidence/image viewer
		/// </summary>
		[Parameter]
		public EventCallback<InvestigationDocumentModel> OpenImage { get; set; }

		/// <summary>
		/// The event callback when annotation is updated
		/// </summary>
		[Parameter]
		public EventCallback<InvestigationDocumentModel> UpdateImage { get; set; }

		#endregion

		#region Properties

		/// <summary>
		/// The JS Interop for the contentEditable div that will handle annotation editing
		/// </summary>
		[Inject]
		private IJSRuntime JSRuntime { get; set; }

		#endregion

		#region Fields

		/// <summary>
		/// When edit mode is on
		/// </summary>
		public bool IsEdit { get; set; } = false;

		/// <summary>
		/// When editing the annotation
		/// </summary>
		private Dictionary<string, object> TextBoxAtt = new Dictionary<string, object>() { { "style", "width: 100% !important; height: 100% !important; font-size: 14px;" }, { "maxlength" , "135" } };

		/// <summary>
		/// Renders the image with its order and name, the edit, feature and delete buttons,
		/// or the annotation text box while editing
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "image-view");

			builder.OpenElement(2, "img");
			builder.AddAttribute(3, "id", Model.InvestigationDocumentId);
			builder.AddAttribute(4, "class");
			builder.AddAttribute(5, "src", Model.Image);
			builder.AddAttribute(6, "alt", Model.Name + " image");
			builder.AddAttribute(7, "rel", "investigationImages");
			builder.CloseElement();

			builder.OpenElement(8, "div");
			builder.AddAttribute(9, "class", "edit-buttons");
			if (!IsEdit)
			{
				builder.OpenElement(10, "span");
				builder.AddAttribute(11, "class", "float-left image-text");
				builder.AddContent(12, Model.Order);
				builder.CloseElement();

				builder.OpenElement(13, "span");
				builder.AddAttribute(14, "class", "float-left image-text");
				builder.AddContent(15, Model.Name);
				builder.CloseElement();

				// Edit, feature and delete controls appear only when the document is not closed,
				// archived or deleted.
				if (!IsClosed && !IsArchived && !IsDeleted)
				{
					builder.OpenElement(16, "a");
					builder.AddAttribute(17, "class", "edit-button");
					builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EditAnnotation));
					builder.AddMarkupContent(19, "<span class=\"far fa-pencil edit-icon\"></span>");
					builder.CloseElement();

					builder.OpenElement(20, "a");
					builder.AddAttribute(21, "class", "edit-button");
					builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FeatureImage.InvokeAsync(Model)));
					builder.OpenElement(23, "span");
					// A filled star marks the featured image and an outline star the rest.
					builder.AddAttribute(24, "class", (Model.Featured ? "fas fa-star" : "far fa-star") + " edit-icon");
					builder.CloseElement();
					builder.CloseElement();

					builder.OpenElement(25, "a");
					builder.AddAttribute(26, "class", "edit-button");
					builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteImage.InvokeAsync(Model)));
					builder.AddMarkupContent(28, "<span class=\"far fa-trash-alt edit-icon\"></span>");
					builder.CloseElement();
				}
			}
			else
			{
				builder.OpenComponent<SfTextBox>(29);
				// The input id must match the id used by Focus and Blur, so the JavaScript calls
				// find this input.
				builder.AddComponentParameter(30, "ID", InputId);
				builder.AddComponentParameter(31, "onkeypress", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnInputUpdate));
				// Leaving the box saves, so Enter triggers a save only indirectly, through Blur.
				builder.AddComponentParameter(32, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, SaveChanges));
				builder.AddComponentParameter(33, "Multiline", false);
				// The caption is limited to 135 characters in the browser only; nothing here
				// checks the length on the server side.
				builder.AddComponentParameter(34, "HtmlAttributes", TextBoxAtt);
				builder.AddComponentParameter(35, "Value", Model.Annotation);
				builder.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Annotation = value));
				builder.AddComponentParameter(37, "ValueExpression", (Expression<Func<string>>)(() => Model.Annotation));
				builder.CloseComponent();
			}
			builder.CloseElement();

			builder.CloseElement();
		}

		/// <summary>
		/// Save the new annotation
		/// </summary>
		/// <returns></returns>
		public async Task SaveChanges()
        {
			// Edit mode ends before the parent is told about the change, so the caption view
			// returns even if the update callback is slow.
			IsEdit = false;
			await UpdateImage.InvokeAsync(Model);
        }

		/// <summary>
		/// Move the annotation into edit mode
		/// </summary>
		/// <returns></returns>
		public async Task EditAnnotation()
        {
			IsEdit = true;
			// Focus runs right after IsEdit is set, possibly before the re-render adds the input,
			// so the JavaScript call may not find the input yet.
			await Focus();
		}
		/// <summary>
		/// Store the edited text
		/// </summary>
		public string EditText { get; set; } = null!;

		/// <summary>
		/// Calls the javascript focus function for the annotation input
		/// </summary>
		/// <returns></returns>
		public async Task Focus()
        {
			await JSRuntime.InvokeVoidAsync("focus", $"input-{Model.InvestigationDocumentId}");
		}

		/// <summary>
		/// Calls the javascript blur function for the annotation input
		/// </summary>
		/// <returns></returns>
		public async Task Blur()
		{
			await JSRuntime.InvokeVoidAsync("blur", $"input-{Model.InvestigationDocumentId}");
		}

		/// <summary>
		/// Only Enter is handled; any other key just types into the box.
		/// </summary>
		private async void OnInputUpdate(KeyboardEventArgs args)
        {
			switch (args.Key)
			{
				case "Enter":
					await Blur();
					break;
			}
		}

		public string InputId => $"input-{Model.InvestigationDocumentId}";

		protected override void OnAfterRender(bool firstRender)
		{
			if (firstRender)
			{
				// The reference is created once on first render and released in Dispose.
				ObjectReference = DotNetObjectReference.Create(this);
			}
		}

		private DotNetObjectReference<ImageContainer> ObjectReference;

		#endregion


		public void Dispose()
		{
			GC.SuppressFinalize(this);
			if (ObjectReference != null)
			{
				ObjectReference.Dispose();
			}
		}
	}
}
