/*
 * Declares investigation document calls. The lists cover everything, one investigation, or only
 * that investigation's documents or images, and files are downloaded as a byte array.
 */
using Comet.Model.InvestigationDocument;

namespace Comet.RestServices.Interfaces
{
    public interface IInvestigationDocumentRestService
    {
        Task DeleteAsync(Guid id);
        Task<byte[]> DownloadFileByte(Guid id);
        Task<List<InvestigationDocumentModel>> GetAllAsync();
        Task<InvestigationDocumentModel> GetByIdAsync(Guid id);
        Task<List<InvestigationDocumentModel>> GetByInvestigationAsync(Guid id);
        Task<List<InvestigationDocumentModel>> GetDocumentsByInvestigationAsync(Guid id);
        Task<List<InvestigationDocumentModel>> GetImagesByInvestigationAsync(Guid id);
        Task<InvestigationDocumentModel> PostAsync(InvestigationDocumentModel model);
        Task<InvestigationDocumentModel> PutAsync(Guid id, InvestigationDocumentModel model);
        /// <summary>
        /// Upload takes an id next to the multipart file content and returns the resulting model.
        /// </summary>
        Task<InvestigationDocumentModel> UploadFile(Guid id, MultipartFormDataContent content);
    }
}
