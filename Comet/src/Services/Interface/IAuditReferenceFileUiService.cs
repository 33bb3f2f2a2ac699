using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Comet.Model.AuditReferenceFile;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface for Audit reference File Ui Service
    /// </summary>
    public interface IAuditReferenceFileUiService : IUiService
    {
        /// <summary>
        /// Gets Audit Reference Files value
        /// </summary>
        IObservable<List<AuditReferenceFileModel>> ReferenceFiles { get; }

        /// <summary>
        /// Loads Refrence Files By AuditTemplateId
        /// </summary>
        /// <param name="auditTemplateId"></param>
        /// <returns></returns>
        Task LoadRerferenceFilesByAuditTemplateId(Guid auditTemplateId);

        /// <summary>
        /// Loads Reference Files By Audit Id
        /// </summary>
        /// <param name="auditId"></param>
        /// <returns></returns>
        Task LoadReferenceFilesByAuditId(Guid auditId);

        /// <summary>
        /// Uplaods File
        /// </summary>
        /// <param name="auditTemplateId"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        Task UploadFile(Guid auditTemplateId, MultipartFormDataContent content);

        /// <summary>
        /// Deletes File
        /// </summary>
        /// <param name="auditReferenceFileId"></param>
        /// <param name="auditTemplateId"></param>
        /// <returns></returns>
        Task DeleteFile(Guid auditReferenceFileId, Guid auditTemplateId);

        /// <summary>
        /// Downloads File By FileId
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        Task<byte[]> DownloadFileByte(Guid fileId);



        # region LINKS
        /// <summary>
        /// Validates Link syntax
        /// </summary>
        /// <param name="link"></param>
        /// <returns></returns>
        bool ValidateLink(string link);

        /// <summary>
        /// Creates A New Link
        /// </summary>
        /// <param name="model"></param>
        Task AddLink(AuditReferenceFileModel model);

        /// <summary>
        /// Deletes A Link
        /// </summary>
        /// <param name="id"></param>
        Task DeleteLink(Guid id);

        #endregion
    }
}
