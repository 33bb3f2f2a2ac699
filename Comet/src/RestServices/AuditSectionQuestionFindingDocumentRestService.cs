/*
 * Wraps the REST endpoints for documents attached to findings on audit section questions, with
 * every path rooted at "auditsectionquestionfindingdocument". The methods share one shape: build a
 * relative route, await the injected IRestService, and on any exception log it with the calling
 * method's name. After logging they fall back to null, except DeleteAsync, which returns normally.
 * Upload and download go through dedicated uploadfile and downloadfile routes, while lookups by
 * finding use the byfinding route.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Assured.Services.Interfaces;
using Comet.Model.AuditSectionQuestionFindingDocument;
using Comet.Services;
using Comet.Services.Interface;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class AuditSectionQuestionFindingDocumentRestService : RestServiceBase, IAuditSectionQuestionFindingDocumentRestService, IAttachmentsRestService<AuditSectionQuestionFindingDocumentModel>, Comet.Shared.Abstractions.ITransientService
    {
        /// <summary>
        /// Injected transport that performs all the HTTP work; nothing else here holds state.
        /// </summary>
        private readonly IRestService restService;

        public AuditSectionQuestionFindingDocumentRestService(IRestService restService, ILogger<AuditSectionQuestionFindingDocumentRestService> logger) : base(logger)
        {
            this.restService = restService;
        }

        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // Only the base route is interpolated; the id is passed separately for the
                // transport to apply. A thrown exception is logged, then dropped.
                await restService.DeleteAsync($"auditsectionquestionfindingdocument", id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }

        public async Task<AuditSectionQuestionFindingDocumentModel> GetByIdAsync(Guid id)
        {
            try
            {
                // A caught exception turns into null here, so a null result may mean a failed
                // request rather than an absent document.
                return await restService.GetByIdAsync<AuditSectionQuestionFindingDocumentModel>($"auditsectionquestionfindingdocument/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<AuditSectionQuestionFindingDocumentModel> PostAsync(AuditSectionQuestionFindingDocumentModel model)
        {
            try
            {
                return await restService.PostAsync<AuditSectionQuestionFindingDocumentModel>("auditsectionquestionfindingdocument", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task<AuditSectionQuestionFindingDocumentModel> PutAsync(Guid id, AuditSectionQuestionFindingDocumentModel model)
        {
            try
            {
                // Reassigning model means the caller receives the server's copy after the update.
                // When the call throws, null comes back instead of the submitted model.
                model = await restService.PutAsync<AuditSectionQuestionFindingDocumentModel>($"auditsectionquestionfindingdocument/{id}", model);
                return model;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PutAsync));
                return null;
            }
        }

        public async Task<List<AuditSectionQuestionFindingDocumentModel>> GetAllAsync()
        {
            try
            {
                return await restService.GetAllAsync<AuditSectionQuestionFindingDocumentModel>("auditsectionquestionfindingdocument");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        public async Task<List<AuditSectionQuestionFindingDocumentModel>> GetAllAttachments(Guid id, bool imagesOnly)
        {
            try
            {
                // The audit id and flag land in the path, and bool formats as False, so imagesOnly
                // false gives auditsectionquestionfindingdocument/attachmentsbyauditid/{id}/False.
                return await restService.GetAllAsync<AuditSectionQuestionFindingDocumentModel>($"auditsectionquestionfindingdocument/attachmentsbyauditid/{id}/{imagesOnly}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAttachments));
                return null;
            }
        }

        public async Task<AuditSectionQuestionFindingDocumentModel> UploadFile(Guid id, MultipartFormDataContent content)
        {
            try
            {
                // Sends the multipart form unchanged to uploadfile/{id} and returns the created
                // document model. The trailing true is forwarded to PostFileAsync as given.
                return await restService.PostFileAsync<AuditSectionQuestionFindingDocumentModel>($"auditsectionquestionfindingdocument/uploadfile/{id}", content, true);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(UploadFile));
                return null;
            }
        }

        public async Task<Stream> DownloadFile(Guid id)
        {
            try
            {
                // Streams the file behind downloadfile/{id}; DownloadFileByte uses the same route
                // when a byte array is needed.
                return await restService.ReadStreamAsyncById($"auditsectionquestionfindingdocument/downloadfile/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DownloadFile));
                return null;
            }
        }

        public async Task<byte[]> DownloadFileByte(Guid id)
        {
            try
            {
                // Byte-array counterpart of DownloadFile over the same route; null stands for any
                // failure.
                return await restService.ReadByteAsyncById($"auditsectionquestionfindingdocument/downloadfile/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DownloadFileByte));
                return null;
            }
        }

        public async Task<List<AuditSectionQuestionFindingDocumentModel>> GetByAuditQuestionFinding(Guid id)
        {
            try
            {
                // Fetches every document linked to one finding id through the byfinding route; an
                // exception yields null rather than an empty list.
                return await restService.GetAllAsync<AuditSectionQuestionFindingDocumentModel>($"auditsectionquestionfindingdocument/byfinding/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByAuditQuestionFinding));
                return null;
            }
        }
    }
}
