/*
 * Declares audit reference file calls: CRUD, lookups by audit template id or audit id, and file
 * content as a stream or a byte array. A record gets its content either by uploading multipart
 * content against an id or by being added as a link. Links are removed through DeleteLink, a
 * separate call from DeleteAsync.
 */
using Comet.Model.AuditReferenceFile;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditReferenceFileRestService : ITransientService
{
   Task<List<AuditReferenceFileModel>> GetAllAsync();

   Task DeleteAsync(Guid id);

   Task<Stream> DownloadFile(Guid id);
   Task<byte[]> DownloadFileByte(Guid id);

   Task<List<AuditReferenceFileModel>> GetByAuditTemplate(Guid id);

   Task<List<AuditReferenceFileModel>> GetByAuditId(Guid id);

   Task<AuditReferenceFileModel> GetByIdAsync(Guid id);

   Task<AuditReferenceFileModel> PostAsync(AuditReferenceFileModel model);

   Task<AuditReferenceFileModel> AddLink(AuditReferenceFileModel model);

   Task DeleteLink(Guid id);

   Task<AuditReferenceFileModel> PutAsync(Guid id, AuditReferenceFileModel model);

   Task<AuditReferenceFileModel> UploadFile(Guid id, MultipartFormDataContent content);
}
