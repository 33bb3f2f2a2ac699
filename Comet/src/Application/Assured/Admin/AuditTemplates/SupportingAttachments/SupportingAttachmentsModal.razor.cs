/*
 * Renders a modal Syncfusion dialog for an audit template's supporting attachments, built by hand
 * with RenderTreeBuilder. The dialog holds a file uploader, a form for adding a named hyperlink, a
 * paged grid of reference files with per-row actions, and a Close button. Every action and every
 * piece of data goes through the injected view model, which OnInitializedAsync loads with
 * AuditTemplateId and Dispose disposes. Each builder method numbers its sequences from 0 inside
 * its own RenderFragment. Blazor's diffing matches output by these numbers, so they must stay
 * constant for each output position.
 */
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Model.AuditReferenceFile;
using Comet.Shared;
using Comet.Shared.Components.Uploader;
using Comet.Shared.Components.Uploader.CometUploader;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.SupportingAttachments
{
	[Layout(typeof(MainLayout))]
	public class SupportingAttachmentsModal : ComponentBase, IDisposable
	{
		[Parameter]
		public ModalDialogReference ModalDialogReference { get; set; }

		[Parameter]
		public Guid AuditTemplateId { get; set; }

		[Inject]
		private ISupportingAttachmentsModalViewModel ViewModel { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<SfDialog>(0);
			builder.AddComponentParameter(1, "Width", "800");
			builder.AddComponentParameter(2, "IsModal", true);
			builder.AddComponentParameter(3, "Visible", true);
			builder.AddComponentParameter(4, "AllowPrerender", false);
			builder.AddComponentParameter(5, "AllowDragging", true);
			// Visible is fixed to true, so the dialog shows for as long as this component is
			// rendered; it is dismissed through ModalDialogReference.Close in BuildDialogButtons.
			builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildDialogContent);
			builder.CloseComponent();
			// The style block is a sibling of the dialog, not part of it; hyperlink-style adds
			// right margin to the View button in BuildActions.
			builder.AddMarkupContent(7, "<style>\r\n.hyperlink-style {\r\n    margin-right: 3.15rem !important;\r\n}\r\n</style>");
		}

		protected override async Task OnInitializedAsync()
		{
			// Blazor can render once while this await is pending, so the view model's properties
			// are read before InitAsync has finished.
			await this.ViewModel.InitAsync(this.AuditTemplateId);
			return;
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			// The view model's lifetime is tied to this dialog; it is disposed when the component
			// is removed.
			this.ViewModel.Dispose();
		}

		private void BuildDialogContent(RenderTreeBuilder builder)
		{
			builder.OpenComponent<DialogTemplates>(0);
			builder.AddAttribute(1, "Header", (RenderFragment)(header => header.AddMarkupContent(0, "<h5>Supporting Attachments</h5>")));
			builder.AddAttribute(2, "Content", (RenderFragment)BuildBody);
			builder.CloseComponent();
			builder.OpenComponent<DialogButtons>(3);
			builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildDialogButtons);
			builder.CloseComponent();
		}

		private void BuildBody(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "mb-3");
			builder.AddMarkupContent(2, "<b>Upload File</b>");
			builder.OpenComponent<CometUploader>(3);
			// Passing this as the receiver makes Blazor re-render this component after the upload
			// callback completes, so the grid can show the new file.
			builder.AddComponentParameter(4, "OnUpload", EventCallback.Factory.Create<UploadFormEventArgs>(this, new Func<UploadFormEventArgs, Task>(ViewModel.OnFileUpload)));
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(5, "div");
			builder.AddAttribute(6, "class", "mb-3");
			builder.AddMarkupContent(7, "<b>Add Link</b>");
			builder.OpenComponent<EditForm>(8);
			builder.AddComponentParameter(9, "EditContext", ViewModel.EditContext);
			// The EditContext passed in is ignored and the same BuildLinkForm fragment is
			// returned; validation runs against ViewModel.EditContext, given to the EditForm
			// above.
			builder.AddAttribute(10, "ChildContent", (RenderFragment<EditContext>)(context => BuildLinkForm));
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenComponent<SfGrid<AuditReferenceFileModel>>(11);
			builder.AddComponentParameter(12, "DataSource", ViewModel.AuditReferenceFiles);
			builder.AddComponentParameter(13, "AllowPaging", true);
			builder.AddComponentParameter(14, "AllowSorting", true);
			builder.AddAttribute(15, "ChildContent", (RenderFragment)BuildGridContent);
			builder.CloseComponent();
		}

		private void BuildLinkForm(RenderTreeBuilder builder)
		{
			builder.OpenComponent<DataAnnotationsValidator>(0);
			builder.CloseComponent();

			builder.OpenElement(1, "div");
			builder.AddAttribute(2, "class", "col-md-12 row");

			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "col-md-3");
			builder.OpenComponent<SfTextBox>(5);
			builder.AddComponentParameter(6, "Placeholder", "Display Name");
			builder.AddComponentParameter(7, "Value", ViewModel.LinkName);
			// ValueChanged together with ValueExpression does by hand what @bind-Value would do;
			// the expression gives the field identity used by the form.
			builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(value => ViewModel.LinkName = value)));
			builder.AddComponentParameter(9, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.LinkName));
			builder.CloseComponent();
			builder.OpenComponent<ValidationMessage<string>>(10);
			builder.AddComponentParameter(11, "For", (Expression<Func<string>>)(() => ViewModel.AuditReferenceFile.Name));
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(12, "div");
			builder.AddAttribute(13, "class", "col-md-7");
			builder.OpenComponent<SfTextBox>(14);
			builder.AddComponentParameter(15, "Placeholder", "Paste link here");
			builder.AddComponentParameter(16, "Value", ViewModel.HyperLink);
			builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(value => ViewModel.HyperLink = value)));
			builder.AddComponentParameter(18, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.HyperLink));
			builder.CloseComponent();
			// The error text is rendered only while the view model reports an invalid link, and it
			// disappears on the next render after the flag clears.
			if (ViewModel.ShowInvalidLinkError)
			{
				builder.AddMarkupContent(19, "<span class=\"error-text\">Hyper link is not a valid url</span>");
			}
			builder.CloseElement();

			builder.OpenElement(20, "div");
			builder.AddAttribute(21, "class", "col-md-2");
			builder.OpenComponent<SfButton>(22);
			builder.AddComponentParameter(23, "CssClass", "add-button");
			builder.AddComponentParameter(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ViewModel.OnLinkAdd)));
			builder.AddAttribute(25, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Add")));
			builder.CloseComponent();
			builder.CloseElement();

			builder.CloseElement();
		}

		private void BuildGridContent(RenderTreeBuilder builder)
		{
			builder.OpenComponent<GridPageSettings>(0);
			// The grid shows 10 files per page, with paging and sorting handled by the grid
			// itself.
			builder.AddComponentParameter(1, "PageSize", 10);
			builder.CloseComponent();
			builder.OpenComponent<GridColumns>(2);
			builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildGridColumns);
			builder.CloseComponent();
		}

		private void BuildGridColumns(RenderTreeBuilder builder)
		{
			builder.OpenComponent<GridColumn>(0);
			builder.AddComponentParameter(1, "Field", "Name");
			builder.AddComponentParameter(2, "HeaderText", "Name");
			builder.AddComponentParameter(3, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
			builder.CloseComponent();

			builder.OpenComponent<GridColumn>(4);
			builder.AddComponentParameter(5, "Field", "Created");
			builder.AddComponentParameter(6, "HeaderText", "Uploaded");
			builder.AddComponentParameter(7, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
			builder.AddComponentParameter(8, "Width", "100");
			// The column template receives the row as object, so it is cast back to
			// AuditReferenceFileModel before Created is formatted with the shared date format.
			builder.AddAttribute(9, "Template", (RenderFragment<object>)(context => uploaded =>
			{
				var file = context as AuditReferenceFileModel;
				uploaded.AddContent(0, file.Created.ToString(FormatConstants.DateFormat));
			}));
			builder.CloseComponent();

			builder.OpenComponent<GridColumn>(10);
			builder.AddComponentParameter(11, "HeaderText", "Actions");
			builder.AddComponentParameter(12, "Width", "220");
			// This column has no Field; its content comes entirely from BuildActions for each row.
			builder.AddAttribute(13, "Template", (RenderFragment<object>)(context => actions => BuildActions(actions, context as AuditReferenceFileModel)));
			builder.CloseComponent();
		}

		private void BuildActions(RenderTreeBuilder builder, AuditReferenceFileModel document)
		{
			builder.OpenElement(0, "div");
			// A row with a non-blank Hyperlink is treated as a link and gets View and Delete-link
			// buttons. Any other row, including one whose Hyperlink is only whitespace, is treated
			// as a stored file and gets Download and Delete-document buttons.
			if (!string.IsNullOrWhiteSpace(document.Hyperlink))
			{
				// Region numbers 1 to 4 differ between the two branches, so Blazor does not match
				// a link's buttons with a file's buttons when a row's kind changes.
				AddActionButton(builder, 1, "e-link document-action-btn hyperlink-style", "far fa-eye", "View",
					EventCallback.Factory.Create<MouseEventArgs>(this, new Action(() => ViewModel.NavigateToLink(document.Hyperlink))));
				AddActionButton(builder, 2, "e-link document-action-btn", "far fa-trash", "Delete",
					EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(() => ViewModel.DeleteLink(document.AuditReferenceFileId))));
			}
			else
			{
				AddActionButton(builder, 3, "e-link document-action-btn", "far fa-download", "Download",
					EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(() => ViewModel.DownloadDocument(document.AuditReferenceFileId, document.Name, document.Type))));
				AddActionButton(builder, 4, "e-link document-action-btn", "far fa-trash", "Delete",
					EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(() => ViewModel.DeleteDocument(document.AuditReferenceFileId))));
			}
			builder.CloseElement();
		}

		private static void AddActionButton(RenderTreeBuilder builder, int sequence, string cssClass, string iconCss, string text, EventCallback<MouseEventArgs> onClick)
		{
			// A region gives the button its own sequence space, so the inner numbers can restart
			// at 0 on every call without clashing with the caller's numbering.
			builder.OpenRegion(sequence);
			builder.OpenComponent<SfButton>(0);
			builder.AddComponentParameter(1, "onclick", onClick);
			builder.AddComponentParameter(2, "CssClass", cssClass);
			builder.AddComponentParameter(3, "IconCss", iconCss);
			builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
			builder.CloseComponent();
			builder.CloseRegion();
		}

		private void BuildDialogButtons(RenderTreeBuilder builder)
		{
			builder.OpenComponent<DialogButton>(0);
			builder.AddComponentParameter(1, "Content", "Close");
			// The delegate is bound to the ModalDialogReference parameter as it is at render time.
			builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(ModalDialogReference.Close)));
			builder.CloseComponent();
		}
	}
}
