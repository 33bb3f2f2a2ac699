/*
 * Manages the attachments of one audit question. InitAsync records the question id and loads its
 * documents. Uploads and deletes each call the question service, reload the document list for that
 * same id, then ask the audit state service to refresh so other views see the change. Downloads
 * fetch the file bytes and hand them to the downloadFromByteArray script function.
 */
using Comet.Model.AuditSectionQuestionAttachment;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Components.Uploader;
using Microsoft.JSInterop;

namespace Comet.Application.Assured
{
    public class AuditQuestionAttachmentsViewModel : ViewModelBase, IDisposable
    {
        #region Private
        private readonly IJSRuntime jsRuntime;
        private readonly IQuestionUiService questionUiService;
        private readonly IAuditStateUiService auditStateUiService;
        private readonly CompositeDisposable subscriptionSink = new();
        #endregion
        #region Properties

        public List<AuditSectionQuestionAttachmentModel> Documents
        {
            get => documents;
            set => SetValue(ref documents, value, true);
        }
        private List<AuditSectionQuestionAttachmentModel> documents;
        /// <summary>
        /// Set by InitAsync and used by every later upload, reload and delete.
        /// </summary>
        private Guid questionId;

        public bool Enabled
        {
            get => enabled;
            set => SetValue(ref enabled, value);
        }
        private bool enabled;
        
        public bool AttachmentsLoaded
        {
            get => attachmentsLoaded;
            set => SetValue(ref attachmentsLoaded, value);
        }
        private bool attachmentsLoaded;

        #endregion

        #region Constructor
        public AuditQuestionAttachmentsViewModel(
            IJSRuntime jsRuntime,
            IQuestionUiService questionUiService,
            IAuditStateUiService auditStateUiService)
        {
            this.jsRuntime = jsRuntime;
            this.questionUiService = questionUiService;
            this.auditStateUiService = auditStateUiService;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// questionId is stored before the first fetch, so uploads or deletes made while it runs
        /// use the given question.
        /// </summary>
        public async Task InitAsync(Guid questionId)
        {
            this.questionId = questionId;
            Documents = await questionUiService.GetQuestionAttachmentsAsync(questionId);
            // Set only after the first fetch returns, so until then it marks the list as still
            // loading.
            AttachmentsLoaded = true;

        }

        public void SetParameters(bool enabled)
        {
            Enabled = enabled;
        }

        /// <summary>
        /// Returns the raw bytes of one attachment by its id; DownloadAttachment uses it before
        /// passing the bytes to script.
        /// </summary>
        public async Task<byte[]> GetFileByteAsync(Guid id)
        {
            return await questionUiService.DownloadFileByteAsync(id);
        }

        public async Task OnAttachmentUpload(UploadFormEventArgs args)
        {
            // The upload is awaited before the reload, so the fetched list can include the new
            // file.
            await questionUiService.UploadDocumentAsync(args.Content, questionId);
            Documents = await questionUiService.GetQuestionAttachmentsAsync(questionId);
            await auditStateUiService.RefreshAuditAsync();
        }

        public async Task DownloadAttachment(Guid id, string fileName, string fileType)
        {
            var contentBytes = await GetFileByteAsync(id);
            // The anonymous object's property names become the keys of the single argument passed
            // to downloadFromByteArray, so renaming them changes what the script receives.
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { contentBytes, fileName, fileType });

        }
       
        public async Task DeleteAttachment(Guid documentId)
        {
            // Same order as upload: change, reload this question's list, then refresh the shared
            // audit state.
            await questionUiService.DeleteAttachmentAsync(documentId);
            Documents = await questionUiService.GetQuestionAttachmentsAsync(questionId);
            await auditStateUiService.RefreshAuditAsync();
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }
        #endregion
    }
}
