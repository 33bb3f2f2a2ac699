/*
 * Fetches the root-cause documents for the table and downloads a chosen one. InitAsync fills the
 * list and the loaded flag. DownloadDocument gets the file's bytes from the document service
 * through GetFileByte and hands them to a browser-side script function.
 */
using Comet.Services.Interface;
using Microsoft.JSInterop;
using Comet.Shared.Abstractions;
using Comet.Model.Models.Document;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Comet.Shared.HelpRootAppDocuments
{
    public class HelpRootAppDocumentsTableViewModel : ViewModelBase
    {
        private readonly IDocumentUiService documentService;
        private IJSRuntime jSRuntime;

        private IEnumerable<DocumentModel> rootAppDocuments;

        private bool rootAppDocsLoaded;

        public HelpRootAppDocumentsTableViewModel(IDocumentUiService documentService, IJSRuntime jSRuntime)
        {
            this.documentService = documentService;
            this.jSRuntime = jSRuntime;
        }

        public IEnumerable<DocumentModel> RootAppDocuments
        {
            get => rootAppDocuments;
            set => SetValue(ref rootAppDocuments, value, true);
        }

        public bool RootAppDocsLoaded
        {
            get => rootAppDocsLoaded;
            set => SetValue(ref rootAppDocsLoaded, value);
        }

        public async Task InitAsync()
        {
            RootAppDocuments = await documentService.GetAllRootCauseDocuments();

            // True only for a non-null, non-empty result: a null result gives null == true, which
            // is false, and an empty list gives false from Any.
            RootAppDocsLoaded = RootAppDocuments?.Any() == true;
        }

        public async Task<byte[]> GetFileByte(Guid id)
        {
            return await documentService.DownloadFileByteAsync(id);
        }

        public async Task DownloadDocument(Guid id, string fileName, string fileType)
        {
            byte[] base64ImageRepresentation = await GetFileByte(id);
            // The script function receives one object carrying the bytes, file name and file type,
            // and this call completes once that function returns.
            await jSRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = base64ImageRepresentation, FileName = fileName, FileType = fileType });
        }
    }
}
