/*
 * Client for help and resource documents under the "document" route. It covers lists (all, plus
 * the root-cause and Assured subsets), read, update, delete, byte download and two multipart
 * uploads. Metadata travels as models through the generic calls, while file content goes out as
 * MultipartFormDataContent through PostFileAsync and comes back as raw bytes through
 * ReadByteAsyncById. The only new DocumentModel this class obtains is the reply to UploadFile.
 * Each method logs failures under its own name and returns null or nothing, so exceptions from the
 * REST layer do not reach the caller.
 */
using Comet.Model.Models.Document;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    /// <summary>
    /// Client for the help and resource documents. Failures are logged and reach callers as null,
    /// or as nothing for delete and the thumbnail upload.
    /// </summary>
    public class DocumentRestService : RestServiceBase, IDocumentRestService, ITransientService
    {
        #region Fields
        /// <summary>
        /// A compile-time constant, so every path below is "document" plus a suffix, e.g.
        /// "document/rootcause" or "document/downloadfile/{id}".
        /// </summary>
        private const string url = "document";
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public DocumentRestService(IRestService restService, ILogger<DocumentRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<DocumentModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<DocumentModel>(url);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<List<DocumentModel>> GetRootCauseDocumentsAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<DocumentModel>($"{url}/rootcause");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetRootCauseDocumentsAsync));
                return null;
            }
        }

        public async Task<List<DocumentModel>> GetAssuredDocumentsAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<DocumentModel>($"{url}/assured");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAssuredDocumentsAsync));
                return null;
            }
        }

        public async Task<DocumentModel> GetByIdAsync(Guid id)
        {
            try
            {
                return await this.restService.GetByIdAsync<DocumentModel>($"{url}/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<DocumentModel> PutAsync(Guid id, DocumentUpdateModel model)
        {
            try
            {
                return await this.restService.PutAsync<DocumentModel>($"{url}/{id}", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PutAsync));
                return null;
            }
        }

        public async Task DeleteAsync(Guid id)
        {
            try
            {
                await this.restService.DeleteAsync(url, id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }

        public async Task<byte[]> DownloadFileByte(Guid id)
        {
            try
            {
                // Returns the file body as a byte array. The catch turns any failure into null, so
                // callers should check for null before writing the bytes out.
                return await this.restService.ReadByteAsyncById($"{url}/downloadfile/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DownloadFileByte));
                return null;
            }
        }

        public async Task<DocumentModel> UploadFile(MultipartFormDataContent content)
        {
            try
            {
                // Posts the multipart body with no id in the path and reads back a DocumentModel.
                // UploadThumbnail, by contrast, needs the document's id in its path.
                return await this.restService.PostFileAsync<DocumentModel>($"{url}/uploadfile", content, true);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(UploadFile));
                return null;
            }
        }

        public async Task UploadThumbnail(Guid id, MultipartFormDataContent content)
        {
            try
            {
                // The DocumentModel returned for the thumbnail is discarded, so callers get only
                // completion, and a failure shows only in the log.
                await this.restService.PostFileAsync<DocumentModel>($"{url}/uploadthumbnail/{id}", content, true);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(UploadThumbnail));
            }
        }
        #endregion
    }
}
