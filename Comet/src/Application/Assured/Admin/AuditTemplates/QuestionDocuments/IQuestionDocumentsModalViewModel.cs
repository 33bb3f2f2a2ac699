/*
 * Drives a disposable modal that manages the documents and links attached to one template
 * question. Files arrive through OnFileUpload as uploader event args. Links arrive through
 * LinkName and HyperLink plus OnLinkAdd, and ShowInvalidLinkError flags a rejected link. A stored
 * document can be read as bytes, downloaded under a given name and type, or deleted by Guid.
 */
using Comet.Model.AuditTemplateSectionQuestionDocument;
using Comet.Shared.Components.Uploader;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.QuestionDocuments
{
    public interface IQuestionDocumentsModalViewModel : IDisposable
    {
        string LinkName { get; set; }
        string HyperLink { get; set; }
        List<AuditTemplateSectionQuestionDocumentModel> QuestionDocumentModels { get; set; }
        AuditTemplateSectionQuestionDocumentModel QuestionDocument { get; set; }
        bool ShowInvalidLinkError { get; set; }
        EditContext EditContext { get; set; }
        /// <summary>
        /// Init takes only the question Guid, while BindParameters takes both the template and
        /// question Guids. The contract fixes no order between them.
        /// </summary>
        void Init(Guid questionId);
        Task<byte[]> GetFileByteAsync(Guid id);
        Task DownloadDocument(Guid id, string fileName, string fileType);
        Task DeleteDocument(Guid questionDocumentId);
        Task OnFileUpload(UploadFormEventArgs args);
        Task OnLinkAdd();
        void NavigateToLink(string link);
        Task DeleteLink(Guid id);
        event PropertyChangedEventHandler PropertyChanged;
        void DisableChangeTracking();
        void EnableChangeTracking(params string[] propertyNames);
        bool IsAnyTrackedPropertyDirty();
        bool IsDirty(string propertyName);
        void ResetChanges();
        void BindParameters(Guid templateId, Guid questionId);
    }
}
