/*
 * Holds the state and actions behind the question documents modal: the link form fields, the
 * invalid-link flag, and the document list shown in the grid. Init subscribes to the audit
 * template service's SelectedQuestion, and each question it emits replaces QuestionDocumentModels.
 * Each mutating action (upload, add link, delete file, delete link) calls the document service,
 * then reloads the template, then reloads the selected question. The grid list itself changes only
 * when SelectedQuestion emits. BindParameters must have run before any action, because each action
 * uses the stored template and question ids.
 */
using System.Reactive.Disposables;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Model.AuditTemplateSectionQuestionDocument;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Application.Assured.Admin.AuditTemplates.QuestionDocuments;
using Comet.Shared.Components.Uploader;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Comet.Shared.Services.Interfaces;

namespace Comet.Application.Assured.Admin.AuditTemplates.QuestionDocuments
{
    public class QuestionDocumentsModalViewModel : ViewModelBase, IQuestionDocumentsModalViewModel
    {
        #region Private Members

        private readonly ITemplateQuestionDocumentUiService templateQuestionDocumentUiService;
        private readonly IAuditTemplateUiService auditTemplateUiService;
        private readonly IJSRuntime jsRuntime;
        private readonly INavigationUiService navigationUiService;
        private Guid templateId;
        private Guid questionId;
        private string linkName;
        private string hyperLink;
        private List<AuditTemplateSectionQuestionDocumentModel> questionDocumentModels;
        private AuditTemplateSectionQuestionDocumentModel questionDocument;
        private bool showInvalidLinkError;

        /// <summary>
        /// Collects subscriptions so Dispose can end them all at once.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        #endregion

        public QuestionDocumentsModalViewModel(
            ITemplateQuestionDocumentUiService templateQuestionDocumentUiService,
            IAuditTemplateUiService auditTemplateUiService,
            IJSRuntime jsRuntime,
            INavigationUiService navigationUiService)
        {
            this.templateQuestionDocumentUiService = templateQuestionDocumentUiService;
            this.auditTemplateUiService = auditTemplateUiService;
            this.jsRuntime = jsRuntime;
            this.navigationUiService = navigationUiService;
            // EditContext is built over this one instance. OnLinkAdd mutates it in place, keeping
            // validation tied to it, whereas assigning a new QuestionDocument would leave
            // EditContext on the old object.
            questionDocument = new AuditTemplateSectionQuestionDocumentModel();
            EditContext = new EditContext(QuestionDocument);
        }
        #region Public Properties

        public string LinkName
        {
            get => linkName;
            set => SetValue(ref linkName, value);
        }

        public string HyperLink
        {
            get => hyperLink;
            set => SetValue(ref hyperLink, value);
        }

        public List<AuditTemplateSectionQuestionDocumentModel> QuestionDocumentModels
        {
            get => questionDocumentModels;
            set => SetValue(ref questionDocumentModels, value, true);
        }

        public AuditTemplateSectionQuestionDocumentModel QuestionDocument
        {
            get => questionDocument;
            set => SetValue(ref questionDocument, value);
        }

        public bool ShowInvalidLinkError
        {
            get => showInvalidLinkError;
            set => SetValue(ref showInvalidLinkError, value);
        }

        public EditContext EditContext
        {
            get => editContext;
            set => SetValue(ref editContext, value);
        }

        private EditContext editContext;
        #endregion

        #region Public Functions

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        /// <summary>
        /// The subscription stays in the sink until Dispose.
        /// </summary>
        public void Init(Guid questionId)
        {
            subscriptionSink.Add(auditTemplateUiService.SelectedQuestion.Subscribe(OnNextSelectedQuestion));
        }

        /// <summary>
        /// Until this runs, both ids are Guid.Empty.
        /// </summary>
        public void BindParameters(Guid templateId, Guid questionId)
        {
            this.templateId = templateId;
            this.questionId = questionId;
        }

        public async Task<byte[]> GetFileByteAsync(Guid id)
        {
            var binaryData = await templateQuestionDocumentUiService.DownloadFileByte(id);
            return binaryData;
        }

        /// <summary>
        /// Fetches the file bytes and hands them, with the file name and type, to the
        /// downloadFromByteArray JavaScript function as one serialized object.
        /// </summary>
        public async Task DownloadDocument(Guid id, string fileName, string fileType)
        {
            var filedata = await GetFileByteAsync(id);
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray",
                new { ByteArray = filedata, FileName = fileName, FileType = fileType });
        }

        /// <summary>
        /// The delete must finish before the reloads, so the reloaded question no longer contains
        /// the document.
        /// </summary>
        public async Task DeleteDocument(Guid questionDocumentId)
        {
            await templateQuestionDocumentUiService.DeleteFile(questionDocumentId, questionId);
            await auditTemplateUiService.LoadTemplateAsync(templateId);
            await auditTemplateUiService.ReloadSelectedQuestion(questionId);
        }

        public async Task OnFileUpload(UploadFormEventArgs args)
        {
            await templateQuestionDocumentUiService.UploadFile(questionId, args.Content);
            await auditTemplateUiService.LoadTemplateAsync(templateId);
            await auditTemplateUiService.ReloadSelectedQuestion(questionId);
        }

        /// <summary>
        /// Takes one of three outcomes. If ValidateLink rejects HyperLink, the error flag is set
        /// and nothing is saved or cleared. If the link passes but EditContext.Validate fails, the
        /// messages show and nothing is saved. Only when both pass are the fields cleared and the
        /// link saved, followed by the reloads.
        /// </summary>
        public async Task OnLinkAdd()
        {
            ShowInvalidLinkError = false;
            QuestionDocument.Name = LinkName;
            QuestionDocument.Hyperlink = HyperLink;
            QuestionDocument.AuditTemplateSectionQuestionId = questionId;
            // The fields are copied into QuestionDocument before validation, because EditContext
            // validates that object rather than the text fields.
            QuestionDocument.Type = "hyperlink";
            if (templateQuestionDocumentUiService.ValidateLink(HyperLink))
            {
                if (EditContext.Validate())
                {
                    // The inputs are cleared before saving, which is harmless because
                    // QuestionDocument already holds copies of their values.
                    LinkName = string.Empty;
                    HyperLink = string.Empty;
                    await templateQuestionDocumentUiService.AddLink(QuestionDocument);
                    await auditTemplateUiService.LoadTemplateAsync(templateId);
                    await auditTemplateUiService.ReloadSelectedQuestion(questionId);
                }
            }
            else
            {
                ShowInvalidLinkError = true;
            }
        }

        public async Task DeleteLink(Guid id)
        {
            await templateQuestionDocumentUiService.DeleteLink(id);
            await auditTemplateUiService.LoadTemplateAsync(templateId);
            await auditTemplateUiService.ReloadSelectedQuestion(questionId);
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// A null question, a null list or an empty list all yield a new empty list, so the grid
        /// always gets a list. For example, a question with zero documents shows an empty grid.
        /// </summary>
        private void OnNextSelectedQuestion(AuditTemplateSectionQuestionModel selectedQuestion)
        {
            QuestionDocumentModels = selectedQuestion?.AuditTemplateSectionQuestionDocuments?.Any() == true
                ? selectedQuestion.AuditTemplateSectionQuestionDocuments
                : new List<AuditTemplateSectionQuestionDocumentModel>();
        }

        public void NavigateToLink(string link)
        {
            navigationUiService.NavigateToExternalPage(link);
        }

        #endregion
    }
}
