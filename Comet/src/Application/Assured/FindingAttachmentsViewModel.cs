/*
 * Lists, downloads, uploads and deletes the documents attached to one finding. Init stores the
 * finding id and read-only flag, subscribes to the finding service's document stream, then asks
 * the service to load the documents. Every later delete or upload reloads through the same
 * service, so the updated list arrives through the subscription rather than as a return value.
 * Downloads fetch the file bytes and hand them to a browser-side script.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.AuditSectionQuestionFindingDocument;
using Comet.Shared.Abstractions;
using Comet.Shared.Components.Uploader;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;


namespace Comet.Application.Assured
{
    public class FindingAttachmentsViewModel : ViewModelBase, IDisposable
    {
        readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        private readonly IFindingUiService findingUiService;
        private readonly IJSRuntime jsRuntime;

        private Guid findingId;
        private List<AuditSectionQuestionFindingDocumentModel> documents;
        private bool documentsLoaded;
        private bool isReadOnly;


        public FindingAttachmentsViewModel(
            IFindingUiService findingUiService,
            IJSRuntime jSRuntime
            )
        {
            this.findingUiService = findingUiService;
            jsRuntime = jSRuntime;
        }

        public List<AuditSectionQuestionFindingDocumentModel> Documents
        {
            get => documents;
            set => SetValue(ref documents, value, true);
        }

        public bool DocumentsLoaded
        {
            get => documentsLoaded;
            set => SetValue(ref documentsLoaded, value);
        }

        public bool IsReadOnly
        {
            get => isReadOnly;
            set => SetValue(ref isReadOnly, value);
        }

        /// <summary>
        /// This is async void, so callers cannot await the initial load or observe its exceptions.
        /// Subscribing before the load request lets the loaded list reach OnNextCurrentDocuments.
        /// </summary>
        public async void Init(Guid findingId, bool isReadOnly)
        {
            this.findingId = findingId;
            this.IsReadOnly = isReadOnly;

            subscriptionSink.Add(
                findingUiService.CurrentFindingDcuments.Subscribe(OnNextCurrentDocuments));

            await findingUiService.LoadCurrentFindingDocumentsByFindingIdAsync(findingId);
        }

        public async Task DownloadDocument(Guid id, string fileName, string fileType) 
        {
            var bytes = await GetFileByteAsync(id);
            // The anonymous object carries the bytes, file name and file type to the JavaScript
            // function downloadFromByteArray.
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = bytes, FileName = fileName, FileType = fileType });
        }

        public async Task<byte[]> GetFileByteAsync(Guid id)
        {
            return await findingUiService.GetFileBytesAsync(id);
        }

        public async Task DeleteDocument(Guid id)
        {
            await  findingUiService.DeleteDocumentAsync(id);
            // Reloading after the change makes the service publish the updated list to the
            // subscription. Init must have set findingId before this runs.
            await findingUiService.LoadCurrentFindingDocumentsByFindingIdAsync(findingId);
        }

        public async Task OnQuestionDocumentUpload(UploadFormEventArgs args)
        {

            await findingUiService.UploadFileAsync(findingId, args.Content);
            await findingUiService.LoadCurrentFindingDocumentsByFindingIdAsync(findingId);
        }

        private void OnNextCurrentDocuments(List<AuditSectionQuestionFindingDocumentModel> incomingDocuments)
        {
            Documents = incomingDocuments;
            // True only for a non-null, non-empty list; a null list gives false.
            DocumentsLoaded = Documents?.Any() ?? default;
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }
    }
}
