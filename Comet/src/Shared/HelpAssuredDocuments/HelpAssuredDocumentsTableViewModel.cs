/*
 * Backs a table of assured documents with a download action. InitAsync fills AssuredDocuments from
 * the document service and sets AssuredDocsLoaded, while DownloadDocument fetches one file's bytes
 * by id and passes them to a JavaScript function for the browser to save.
 */
using Comet.Model.Models.Document;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Comet.Shared.HelpAssuredDocuments
{
    public class HelpAssuredDocumentsTableViewModel : ViewModelBase
    {
        private readonly IDocumentUiService documentService;
        private readonly IJSRuntime jSRuntime;
        private IEnumerable<DocumentModel>? assuredDocuments;
        /// <summary>
        /// Stays false until InitAsync finishes with a non-null list, so a view can tell a pending
        /// load from an empty result.
        /// </summary>
        private bool assuredDocsLoaded;
        public HelpAssuredDocumentsTableViewModel(IDocumentUiService documentService, IJSRuntime jSRuntime)
        {
            this.documentService = documentService;
            this.jSRuntime = jSRuntime;
        }
        public bool AssuredDocsLoaded { get => assuredDocsLoaded; set => SetValue(ref assuredDocsLoaded, value); }
        public IEnumerable<DocumentModel>? AssuredDocuments { get => assuredDocuments; set => SetValue(ref assuredDocuments, value, true); }
        public async Task InitAsync()
        {
            AssuredDocuments = await documentService.GetAllAssuredDocuments();
            // An empty result still counts as loaded; only null keeps it false.
            AssuredDocsLoaded = AssuredDocuments is not null;
        }
        /// <summary>
        /// Returns the whole file as one byte array, held in memory.
        /// </summary>
        public async Task<byte[]> GetFileByteAsync(Guid id)
        {
            return await documentService.DownloadFileByteAsync(id);
        }
        public async Task DownloadDocument(Guid id, string fileName, string fileType)
        {
            // The bytes are awaited in full first, so a failed fetch throws here and JavaScript is
            // never called.
            var fileByte = await GetFileByteAsync(id);
            // The three values travel as one object, whose fields the JavaScript function reads by
            // name.
            await jSRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = fileByte, FileName = fileName, FileType = fileType });
        }
    }
}
