/*
 * Declares document calls. Files are uploaded as MultipartFormDataContent, either as a new
 * document that returns its DocumentModel or as a thumbnail for an existing id. Downloads come
 * back as a byte array, and the list reads cover all documents, root cause documents and assured
 * documents.
 */
using Comet.Model.Models.Document;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    public interface IDocumentRestService : ITransientService
    {
        Task<List<DocumentModel>> GetAllAsync();
        Task<List<DocumentModel>> GetRootCauseDocumentsAsync();
        Task<List<DocumentModel>> GetAssuredDocumentsAsync();
        Task<DocumentModel> GetByIdAsync(Guid id);
        Task<DocumentModel> PutAsync(Guid id, DocumentUpdateModel model);
        Task DeleteAsync(Guid id);
        Task<byte[]> DownloadFileByte(Guid id);
        Task<DocumentModel> UploadFile(MultipartFormDataContent content);
        Task UploadThumbnail(Guid id, MultipartFormDataContent content);
    }
}
