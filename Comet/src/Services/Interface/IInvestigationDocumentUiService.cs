/*
 * Contract for investigation document UI work. It adds a current-image stream to the attachments
 * service, plus download, lookup and delete by document id.
 */
using Comet.Model.InvestigationDocument;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    public interface IInvestigationDocumentUiService : IAttachmentsUiService, IUiService
    {
        IObservable<InvestigationDocumentModel> CurrentImage { get; }

        Task<byte[]> DownloadFileAsync(Guid documentId);

        /// <summary>
        /// Synchronous, and takes an already-loaded model rather than an id.
        /// </summary>
        void LoadCurrentImage(InvestigationDocumentModel image);

        Task DeleteAttachmentAsync(Guid documentId);
        
        Task<InvestigationDocumentModel> GetDocumentByIdAsync(Guid documentId);
    }
}
