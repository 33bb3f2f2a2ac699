/*
 * Client-side wrapper for the audit section question attachment endpoints, all under the
 * "auditsectionquestionattachment" route. Each method builds a relative path, forwards it through
 * the injected IRestService, and catches any exception, logging it through the base LogException
 * with the method's name. Failures are swallowed: object and list calls return null, and
 * DeleteAsync simply completes. Callers must therefore null-check results, and they cannot tell a
 * failed request from a missing record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Assured.Services.Interfaces;
using Comet.Model.AuditSectionQuestionAttachment;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Services;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class AuditSectionQuestionAttachmentRestService : RestServiceBase, Comet.RestServices.Interfaces.IAuditSectionQuestionAttachmentRestService, IAttachmentsRestService<AuditSectionQuestionAttachmentModel>, Comet.Shared.Abstractions.ITransientService
    {
        /// <summary>
        /// Shared transport for every request here; this class adds only routes and error handling.
        /// </summary>
        private readonly IRestService restService;

        public AuditSectionQuestionAttachmentRestService(IRestService restService, ILogger<AuditSectionQuestionAttachmentRestService> logger) : base(logger)
        {
            this.restService = restService;
        }

        /// <summary>
        /// Unlike the other calls here, the id goes to the transport as a separate argument rather
        /// than in the path. An exception is logged and not rethrown, so the caller sees success.
        /// </summary>
        public async Task DeleteAsync(Guid id)
        {
            try
            {
                await restService.DeleteAsync($"auditsectionquestionattachment", id);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DeleteAsync));
            }
        }

        public async Task<AuditSectionQuestionAttachmentModel> GetByIdAsync(Guid id)
        {
            try
            {
                return await restService.GetByIdAsync<AuditSectionQuestionAttachmentModel>($"auditsectionquestionattachment/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<AuditSectionQuestionAttachmentModel> PostAsync(AuditSectionQuestionAttachmentModel model)
        {
            try
            {
                return await restService.PostAsync<AuditSectionQuestionAttachmentModel>("auditsectionquestionattachment", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task<AuditSectionQuestionAttachmentModel> PutAsync(Guid id, AuditSectionQuestionAttachmentModel model)
        {
            try
            {
                // The model is replaced by the server's response, so the returned object reflects
                // what the server stored. On failure null is returned, not the model passed in.
                model = await restService.PutAsync<AuditSectionQuestionAttachmentModel>($"auditsectionquestionattachment/{id}", model);
                return model;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PutAsync));
                return null;
            }
        }

        public async Task<List<AuditSectionQuestionAttachmentModel>> GetAllAsync()
        {
            try
            {
                return await restService.GetAllAsync<AuditSectionQuestionAttachmentModel>("auditsectionquestionattachment");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                return null;
            }
        }

        /// <summary>
        /// Both arguments are interpolated into the path, and a bool prints as True or False. So
        /// imagesOnly true yields auditsectionquestionattachment/attachmentsbyauditid/{id}/True.
        /// </summary>
        public async Task<List<AuditSectionQuestionAttachmentModel>> GetAllAttachments(Guid id, bool imagesOnly)
        {
            try
            {
                return await restService.GetAllAsync<AuditSectionQuestionAttachmentModel>($"auditsectionquestionattachment/attachmentsbyauditid/{id}/{imagesOnly}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAttachments));
                return null;
            }
        }

        public async Task<AuditSectionQuestionAttachmentModel> UploadFile(Guid id, MultipartFormDataContent content)
        {
            try
            {
                // The multipart content is posted as-is to the uploadfile route for the given id,
                // and the server's description of the stored attachment comes back, or null on
                // failure.
                return await restService.PostFileAsync<AuditSectionQuestionAttachmentModel>($"auditsectionquestionattachment/uploadfile/{id}", content, true);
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
                // Shares its endpoint with DownloadFileByte; this one hands back the stream for
                // the caller to read.
                return await restService.ReadStreamAsyncById($"auditsectionquestionattachment/downloadfile/{id}");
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
                // Same downloadfile route as DownloadFile, but the content arrives as a byte
                // array; null signals a failed request.
                return await restService.ReadByteAsyncById($"auditsectionquestionattachment/downloadfile/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(DownloadFileByte));
                return null;
            }
        }

        public async Task<List<AuditSectionQuestionAttachmentModel>> GetByAuditQuestion(Guid id)
        {
            try
            {
                // Lists the attachments of one question through the byquestion route, whereas
                // GetAllAttachments goes by audit id.
                return await restService.GetAllAsync<AuditSectionQuestionAttachmentModel>($"auditsectionquestionattachment/byquestion/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByAuditQuestion));
                return null;
            }
        }
    }
}
