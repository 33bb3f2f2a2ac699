using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Comet.Model.Models.Document;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Document Ui Service
    /// </summary>
    public interface IDocumentUiService : IUiService
    {
        /// <summary>
        /// Gets Documents Value
        /// </summary>
        IObservable<List<DocumentModel>> Documents { get; }
        /// <summary>
        /// Gets All Root Cause Documents
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<DocumentModel>> GetAllRootCauseDocuments();
        /// <summary>
        /// Gets All Assured Documents
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<DocumentModel>> GetAllAssuredDocuments();
        /// <summary>
        /// Downloads File By Byte
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        Task<byte[]> DownloadFileByteAsync(Guid documentId);
        /// <summary>
        /// Deletes Document
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task DeleteDocumentAsync(Guid id);
        /// <summary>
        /// Uploads File
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        Task<DocumentModel> UploadFileAsync(MultipartFormDataContent content);
        /// <summary>
        /// Loads Document
        /// </summary>
        /// <returns></returns>
        Task LoadDocumentsAsync();
        /// <summary>
        /// Gets Document
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        Task<DocumentModel> GetDocumentAsync(Guid documentId);
        /// <summary>
        /// Updates Document
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        Task<DocumentModel> UpdateDocumentAsync(Guid documentId, DocumentUpdateModel document);
        /// <summary>
        /// Uploads Thumbnail
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        Task UploadThumbnailAsync(Guid documentId, MultipartFormDataContent content);
    }
}
