/*
 * Client for the investigation-document endpoints. It does metadata fetch, create, replace and
 * delete under investigationdocument, lists documents by investigation (all, documents only, or
 * images only), downloads a file's raw bytes, and uploads a file as multipart form data. Every
 * method catches any exception and logs it with its name. The methods that return data then return
 * default, which is null for models, lists and the byte array, so a null array means the download
 * failed.
 */
using Comet.Model.InvestigationDocument;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class InvestigationDocumentRestService(IRestService restService, ILogger<InvestigationDocumentRestService> logger) : RestServiceBase(logger), IInvestigationDocumentRestService, ITransientService
    {
        private readonly IRestService restService = restService;

        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // The prefix and id are passed separately; a failure is logged and swallowed.
                await this.restService.DeleteAsync("investigationdocument", id);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "DeleteAsync");
            }
        }

        public async Task<byte[]> DownloadFileByte(Guid id)
        {
            try
            {
                // Returns the file's bytes as read; on failure this is null, so callers should
                // check it before writing or showing the file.
                return await this.restService.ReadByteAsyncById($"investigationdocument/downloadfile/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "DownloadFileByte");

                return default;
            }
        }

        public async Task<List<InvestigationDocumentModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<InvestigationDocumentModel>("investigationdocument");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetAllAsync");

                return default;
            }
        }

        public async Task<InvestigationDocumentModel> GetByIdAsync(Guid id)
        {
            try
            {
                return await this.restService.GetByIdAsync<InvestigationDocumentModel>($"investigationdocument/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetByIdAsync");

                return default;
            }
        }

        public async Task<List<InvestigationDocumentModel>> GetByInvestigationAsync(Guid id)
        {
            try
            {
                // The byinvestigation, getdocuments and getimages routes give three lists of the
                // same model type for one investigation; only the route differs between them.
                return await this.restService.GetAllAsync<InvestigationDocumentModel>($"investigationdocument/byinvestigation/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetByInvestigationAsync");

                return default;
            }
        }

        public async Task<List<InvestigationDocumentModel>> GetDocumentsByInvestigationAsync(Guid id)
        {
            try
            {
                // Same result type as GetByInvestigationAsync, but on the getdocuments route.
                return await this.restService.GetAllAsync<InvestigationDocumentModel>($"investigationdocument/getdocuments/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetDocumentsByInvestigationAsync");

                return default;
            }
        }

        public async Task<List<InvestigationDocumentModel>> GetImagesByInvestigationAsync(Guid id)
        {
            try
            {
                // Same result type again, on the getimages route.
                return await this.restService.GetAllAsync<InvestigationDocumentModel>($"investigationdocument/getimages/{id}");
            }
            catch (Exception ex)
            {
                this.LogException(ex, "GetImagesByInvestigationAsync");

                return default;
            }
        }

        public async Task<InvestigationDocumentModel> PostAsync(InvestigationDocumentModel model)
        {
            try
            {
                // The same model type is sent as the body and read back as the reply.
                return await this.restService.PostAsync<InvestigationDocumentModel, InvestigationDocumentModel>("investigationdocument", model);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "PostAsync");

                return default;
            }
        }

        public async Task<InvestigationDocumentModel> PutAsync(Guid id, InvestigationDocumentModel model)
        {
            try
            {
                // The argument is reassigned to the server's reply, and that reply is returned.
                model = await this.restService.PutAsync<InvestigationDocumentModel>($"investigationdocument/{id}", model);

                return model;
            }
            catch (Exception ex)
            {
                this.LogException(ex, "PutAsync");

                return default;
            }
        }

        public async Task<InvestigationDocumentModel> UploadFile(Guid id, MultipartFormDataContent content)
        {
            try
            {
                // The multipart content is built by the caller and posted as given; id g gives
                // investigationdocument/uploadfile/g. The result is the document model the server
                // returns, or null if the upload throws.
                return await this.restService.PostFileAsync<InvestigationDocumentModel>($"investigationdocument/uploadfile/{id}", content, true);
            }
            catch (Exception ex)
            {
                this.LogException(ex, "UploadFile");

                return default;
            }
        }
    }
}
