/*
 * Downloads an investigation document in the browser. InitAsync fetches the document's metadata
 * and then its file bytes through two service calls, and passes the bytes, name and type to a
 * JavaScript function.
 */
using Comet.Model.InvestigationDocument;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Comet.Shared.Components.DocumentDownload
{
    public class DocumentDownloadViewModel : ViewModelBase
    {
        private IInvestigationDocumentUiService investigationDocumentUiService;
        private readonly IJSRuntime jsRuntime;

        public DocumentDownloadViewModel(IInvestigationDocumentUiService investigationDocumentUiService, IJSRuntime jsRuntime)
        {
            this.investigationDocumentUiService = investigationDocumentUiService;
            this.jsRuntime = jsRuntime;
        }

        public async Task InitAsync(Guid id)
        {
            // Metadata is fetched first and the awaits run in sequence, so a failed lookup throws
            // before any bytes are requested.
            var document = await GetDocument(id);
            var bytes = await GetBytes(id);
            await DownloadDocument(bytes, document.Name, document.Type);
        }

        async Task<InvestigationDocumentModel> GetDocument(Guid id)
        {
            return await investigationDocumentUiService.GetDocumentByIdAsync(id);
        }

        async Task<byte[]> GetBytes(Guid id)
        {
            return await investigationDocumentUiService.DownloadFileAsync(id);
        }

        async Task DownloadDocument(byte[] bytes, string documentName, string documentType)
        {
            // downloadFromByteArray must be defined in the page's scripts; it receives one object,
            // serialized for the interop call, holding the bytes, the file name and the file type.
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = bytes, FileName = documentName, FileType = documentType });
        }
    }
}
