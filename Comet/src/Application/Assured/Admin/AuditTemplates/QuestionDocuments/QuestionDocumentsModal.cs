/*
 * Renders, through a hand-built render tree, a modal dialog for managing the documents attached to
 * one audit template question: a file uploader, a form for adding a named link, and a grid of
 * existing documents with per-row actions. All data and actions live in the injected view model,
 * and this component only draws them. It re-renders whenever the view model raises
 * PropertyChanged. OnInitialized runs first and calls Init to start the selected-question
 * subscription. OnParametersSet then passes the current template and question ids to
 * BindParameters, and disposing the component disposes the view model.
 */
using System.Linq.Expressions;
using Comet.Common;
using Comet.DialogSystem;
using Comet.Model.AuditTemplateSectionQuestionDocument;
using Comet.Shared;
using Comet.Shared.Components.Uploader;
using Comet.Shared.Components.Uploader.CometUploader;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.Assured.Admin.AuditTemplates.QuestionDocuments
{
    [Layout(typeof(MainLayout))]
    public class QuestionDocumentsModal : ComponentBase, IDisposable
    {
        /// <summary>
        /// The Close button's handler is this reference's Close method, so it must be set before
        /// the first render reads it in RenderDialogButtons.
        /// </summary>
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        /// <summary>
        /// Passed to the view model in OnParametersSet, where it is used to reload the template
        /// after every change.
        /// </summary>
        [Parameter]
        public Guid TemplateId { get; set; }
        /// <summary>
        /// Passed to the view model in OnParametersSet, where it scopes uploads, link adds and
        /// deletes to this question.
        /// </summary>
        [Parameter]
        public Guid QuestionId { get; set; }

        [Inject]
        private IQuestionDocumentsModalViewModel ViewModel { get; set; }

        /// <summary>
        /// Blazor calls this once, before the first OnParametersSet, so the subscription starts
        /// before BindParameters has set the ids.
        /// </summary>
        protected override void OnInitialized()
        {
            // PropertyChanged can be raised from a subscription callback or an awaited service
            // continuation, so StateHasChanged is routed through InvokeAsync to run on the
            // renderer's context.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            ViewModel.Init(QuestionId);
        }

        /// <summary>
        /// Runs after every parameter update, so the view model always holds the latest template
        /// and question ids.
        /// </summary>
        protected override void OnParametersSet()
        {
            ViewModel.BindParameters(TemplateId, QuestionId);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            // Disposing the view model disposes its subscription sink, which ends the
            // selected-question subscription.
            ViewModel.Dispose();
        }

        /// <summary>
        /// Each literal sequence number is fixed to its position, which lets Blazor's diffing match
        /// frames between renders. The dialog is always visible and modal while the component is
        /// mounted, and it is closed through ModalDialogReference rather than by toggling Visible.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddAttribute(1, "Width", "800");
            builder.AddAttribute(2, "IsModal", true);
            builder.AddAttribute(3, "Visible", true);
            builder.AddAttribute(4, "AllowPrerender", false);
            builder.AddAttribute(5, "AllowDragging", true);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)RenderDialog);
            builder.CloseComponent();

            // The style block sits outside the dialog and adds a right margin to the View button,
            // whose CssClass in RenderActions includes hyperlink-style.
            builder.AddMarkupContent(7, "<style>\r\n.hyperlink-style {\r\n    margin-right: 3.15rem !important;\r\n}\r\n</style>");
        }

        /// <summary>
        /// Puts a fixed header and the main content in DialogTemplates, then a separate
        /// DialogButtons block holding only the Close button.
        /// </summary>
        private void RenderDialog(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogTemplates>(0);
            builder.AddAttribute(1, "Header", (RenderFragment)(header => header.AddMarkupContent(0, "<h5>Question Documents</h5>")));
            builder.AddAttribute(2, "Content", (RenderFragment)RenderContent);
            builder.CloseComponent();

            builder.OpenComponent<DialogButtons>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderDialogButtons);
            builder.CloseComponent();
        }

        private void RenderDialogButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogButton>(0);
            builder.AddAttribute(1, "Content", "Close");
            builder.AddAttribute(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds three sections in order: the uploader, the link form, then the document grid.
        /// </summary>
        private void RenderContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-3");
            builder.AddMarkupContent(2, "<b>Upload File</b>");
            builder.OpenComponent<CometUploader>(3);
            // The uploader hands its upload straight to the view model, which saves the file and
            // reloads the template and the selected question.
            builder.AddAttribute(4, "OnUpload", EventCallback.Factory.Create<UploadFormEventArgs>(this, ViewModel.OnFileUpload));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "mb-3");
            builder.AddMarkupContent(7, "<b>Add Link</b>");
            builder.OpenComponent<EditForm>(8);
            // The form's EditContext wraps the view model's QuestionDocument, not the LinkName and
            // HyperLink text fields. OnLinkAdd copies those fields into QuestionDocument before it
            // validates.
            builder.AddAttribute(9, "EditContext", ViewModel.EditContext);
            // The EditContext argument is ignored, and the form body is always RenderLinkForm.
            builder.AddAttribute(10, "ChildContent", (RenderFragment<EditContext>)(_ => RenderLinkForm));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<SfGrid<AuditTemplateSectionQuestionDocumentModel>>(11);
            // The grid sees a new list each time the view model replaces QuestionDocumentModels
            // and raises PropertyChanged.
            builder.AddAttribute(12, "DataSource", ViewModel.QuestionDocumentModels);
            builder.AddAttribute(13, "AllowResizing", true);
            builder.AddAttribute(14, "AllowSelection", true);
            builder.AddAttribute(15, "ChildContent", (RenderFragment)RenderGridContent);
            builder.CloseComponent();
        }

        private void RenderLinkForm(RenderTreeBuilder builder)
        {
            // Attaches data-annotation validation to the form's EditContext, so
            // EditContext.Validate in OnLinkAdd checks the attributes on QuestionDocument.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "col-md-12 row");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-md-3");
            builder.OpenComponent<SfTextBox>(5);
            builder.AddAttribute(6, "Placeholder", "Display Name");
            builder.AddAttribute(7, "Value", ViewModel.LinkName);
            // ValueChanged writes each edit back to the view model, and ValueExpression names the
            // bound property for the text box.
            builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.LinkName = value));
            builder.AddAttribute(9, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.LinkName));
            builder.CloseComponent();
            builder.OpenComponent<ValidationMessage<string>>(10);
            // Validation messages are keyed to fields of the EditContext model, so this points at
            // QuestionDocument.Name. Errors for the display name therefore appear here only after
            // OnLinkAdd has copied LinkName and validated.
            builder.AddAttribute(11, "For", (Expression<Func<string>>)(() => ViewModel.QuestionDocument.Name));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-md-7");
            builder.OpenComponent<SfTextBox>(14);
            builder.AddAttribute(15, "Placeholder", "Paste link here");
            builder.AddAttribute(16, "Value", ViewModel.HyperLink);
            builder.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.HyperLink = value));
            builder.AddAttribute(18, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.HyperLink));
            builder.CloseComponent();
            // This flag is set by OnLinkAdd when the link check fails, separately from
            // data-annotation validation, so it gets its own hand-written message.
            if (ViewModel.ShowInvalidLinkError)
            {
                builder.AddMarkupContent(19, "<span class=\"error-text\">Hyper link is not a valid url</span>");
            }
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-md-2");
            builder.OpenComponent<SfButton>(22);
            builder.AddAttribute(23, "CssClass", "add-button");
            // Clicking runs OnLinkAdd, which checks the link, validates the form and only then
            // saves the link.
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OnLinkAdd));
            builder.AddAttribute(25, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Add")));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void RenderGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridPageSettings>(0);
            // Shows ten documents per page.
            builder.AddAttribute(1, "PageSize", 10);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderGridColumns);
            builder.CloseComponent();
        }

        private void RenderGridColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", "Name");
            builder.AddAttribute(2, "HeaderText", "Name");
            builder.AddAttribute(3, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Left);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(4);
            builder.AddAttribute(5, "Field", "Created");
            builder.AddAttribute(6, "HeaderText", "Uploaded");
            builder.AddAttribute(7, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Left);
            builder.AddAttribute(8, "Width", "100");
            // The grid passes each row as object, so it is cast back to the document model before
            // its Created date is formatted.
            builder.AddAttribute(9, "Template", (RenderFragment<object>)(context => RenderUploaded(context as AuditTemplateSectionQuestionDocumentModel)));
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(10);
            builder.AddAttribute(11, "HeaderText", "Actions");
            builder.AddAttribute(12, "Width", "220");
            // This column has no Field, and its content comes entirely from RenderActions.
            builder.AddAttribute(13, "Template", (RenderFragment<object>)(context => RenderActions(context as AuditTemplateSectionQuestionDocumentModel)));
            builder.CloseComponent();
        }

        private RenderFragment RenderUploaded(AuditTemplateSectionQuestionDocumentModel document) => builder =>
        {
            builder.AddContent(0, document.Created.ToString(Comet.Common.Constants.FormatConstants.DateFormat));
        };

        /// <summary>
        /// A row with a non-blank Hyperlink gets View and Delete link buttons. Any other row,
        /// including one whose Hyperlink is only spaces, is treated as an uploaded file and gets
        /// Download and Delete. The two branches use distinct sequence numbers (1–2 and 3–4) so
        /// diffing never mistakes one kind of button for the other.
        /// </summary>
        private RenderFragment RenderActions(AuditTemplateSectionQuestionDocumentModel document) => builder =>
        {
            builder.OpenElement(0, "div");
            if (!string.IsNullOrWhiteSpace(document.Hyperlink))
            {
                // Each lambda captures this row's document, so each row's buttons act on their own
                // record.
                AddActionButton(builder, 1,
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => { ViewModel.NavigateToLink(document.Hyperlink); }),
                    "e-link document-action-btn hyperlink-style", "far fa-eye", "View");
                AddActionButton(builder, 2,
                    EventCallback.Factory.Create<MouseEventArgs>(this, async () => { await ViewModel.DeleteLink(document.AuditTemplateSectionQuestionDocumentId); }),
                    "e-link document-action-btn", "far fa-trash", "Delete");
            }
            else
            {
                // The document's Name and Type are passed along so the browser-side download gets
                // a file name and content type.
                AddActionButton(builder, 3,
                    EventCallback.Factory.Create<MouseEventArgs>(this, async () => { await ViewModel.DownloadDocument(document.AuditTemplateSectionQuestionDocumentId, document.Name, document.Type); }),
                    "e-link document-action-btn", "far fa-download", "Download");
                AddActionButton(builder, 4,
                    EventCallback.Factory.Create<MouseEventArgs>(this, async () => { await ViewModel.DeleteDocument(document.AuditTemplateSectionQuestionDocumentId); }),
                    "e-link document-action-btn", "far fa-trash", "Delete");
            }
            builder.CloseElement();
        };

        /// <summary>
        /// OpenRegion gives each button its own sequence-number scope. The inner numbers 0–4 can
        /// then repeat across calls, while the outer sequence tells the buttons apart.
        /// </summary>
        private static void AddActionButton(RenderTreeBuilder builder, int sequence, EventCallback<MouseEventArgs> onClick, string cssClass, string iconCss, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<SfButton>(0);
            builder.AddAttribute(1, "onclick", onClick);
            builder.AddAttribute(2, "CssClass", cssClass);
            builder.AddAttribute(3, "IconCss", iconCss);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
