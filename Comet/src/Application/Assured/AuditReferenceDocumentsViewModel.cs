/*
 * Lists a caller-supplied set of audit reference files and lets the user download one or open an
 * external link. No files are fetched here; Init takes the list as given. Downloads fetch the
 * bytes through the reference file REST service and pass them to the downloadFromByteArray script
 * function. Links go to the navigation service.
 */
using Comet.Model.AuditReferenceFile;
using Comet.RestServices.Interfaces;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;

namespace Comet.Application.Assured
{
    public class AuditReferenceDocumentsViewModel : ViewModelBase
    {
        #region Private
        private readonly IJSRuntime jsRuntime;
        private readonly IAuditReferenceFileRestService auditReferenceFileRestService;
        private readonly INavigationUiService navigationUiService;
        #endregion

        #region Properties

        public List<AuditReferenceFileModel> AuditReferenceFiles
        {
            get => auditReferenceFiles;
            set => SetValue(ref auditReferenceFiles, value, true);
        }
        private List<AuditReferenceFileModel> auditReferenceFiles;

        public bool AuditReferenceFilesLoaded
        {
            get => auditReferenceFilesLoaded;
            set => SetValue(ref auditReferenceFilesLoaded, value);
        }
        private bool auditReferenceFilesLoaded;
        #endregion
        #region Constructor

        public AuditReferenceDocumentsViewModel(IJSRuntime jsRuntime,
            IAuditReferenceFileRestService auditReferenceFileRestService,
            INavigationUiService navigationUiService)
        {
            this.jsRuntime = jsRuntime;
            this.auditReferenceFileRestService = auditReferenceFileRestService;
            this.navigationUiService = navigationUiService;
        }
        #endregion
        #region Public Methods

        public void Init(List<AuditReferenceFileModel> auditReferenceFiles)
        {
            AuditReferenceFiles = auditReferenceFiles;
            // True only for a non-null, non-empty list. For null, null?.Any() == true compares
            // null with true and gives false; for an empty list, Any() gives false.
            AuditReferenceFilesLoaded = AuditReferenceFiles?.Any() == true;

        }

        public async Task DownloadDocument(Guid id, string fileName, string fileType)
        {

            var contentBytes = await GetFileByteAsync(id);
            // The anonymous object's property names become the keys of the argument the script
            // receives.
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { contentBytes, fileName, fileType });
        }

        public async Task<byte[]> GetFileByteAsync(Guid id)
        {
            return await auditReferenceFileRestService.DownloadFileByte(id);
        }

        public void NavigateToLink(string link) {
            // Opening the link is left entirely to the navigation service.
            navigationUiService.NavigateToExternalPage(link);
        }
        #endregion

    }
}
