/*
 * Handles per-item actions for a finding tab: downloading a finding document and refreshing the
 * current investigation. It keeps no state beyond its injected services, so a refresh shows up in
 * the UI only through whatever observes the investigation state service.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Shared.Abstractions;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Assured.QuestionFindingSideBar
{
    public class QuestionFindingTabItemViewModel : ViewModelBase
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IFindingUiService findingUiService;
        private readonly IJSRuntime jsRuntime;

        public QuestionFindingTabItemViewModel(
            IInvestigationStateUiService investigationStateUiService,
            IFindingUiService findingUiService,
            IJSRuntime jsRuntime)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.findingUiService = findingUiService;
            this.jsRuntime = jsRuntime;
        }

        /// <summary>
        /// The full byte array is awaited before the browser is called, so large files are held in
        /// memory and serialized into the interop message.
        /// </summary>
        public async Task DownloadDocumentAsync(Guid documentId, string fileName, string fileType)
        {
            var file = await findingUiService.GetFileBytesAsync(documentId);
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = file, FileName = fileName, ContentType = fileType });
        }

        public async Task ActionUpdated()
        {
            // Returns once the refresh has completed, so callers can await it after changing a
            // finding's action.
            await investigationStateUiService.RefreshInvestigationAsync();
        }
    }
}
