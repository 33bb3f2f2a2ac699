/*
 * Drives a disposable modal for reference files and links attached to an audit template. It has
 * the same shape as the question documents modal, except that InitAsync is asynchronous and keyed
 * by the template Guid. AuditReferenceFiles holds the list and AuditReferenceFile the current
 * item. Uploads go through OnFileUpload, and links go through LinkName, HyperLink and OnLinkAdd,
 * with ShowInvalidLinkError flagging a rejected link.
 */
using Comet.Model.AuditReferenceFile;
using Comet.Shared.Components.Uploader;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.SupportingAttachments
{
    public interface ISupportingAttachmentsModalViewModel : IDisposable
    {
        string LinkName { get; set; }
        string HyperLink { get; set; }
        AuditReferenceFileModel AuditReferenceFile { get; set; }
        List<AuditReferenceFileModel> AuditReferenceFiles { get; set; }
        bool ShowInvalidLinkError { get; set; }
        EditContext EditContext { get; set; }
        Task InitAsync(Guid auditTemplateId);
        Task<byte[]> GetFileByteAsync(Guid id);
        Task DownloadDocument(Guid id, string fileName, string fileType);
        Task DeleteDocument(Guid auditReferenceFileId);
        Task OnFileUpload(UploadFormEventArgs value);
        Task OnLinkAdd();
        void NavigateToLink(string link);
        Task DeleteLink(Guid id);
        event PropertyChangedEventHandler PropertyChanged;
        void DisableChangeTracking();
        void EnableChangeTracking(params string[] propertyNames);
        bool IsAnyTrackedPropertyDirty();
        bool IsDirty(string propertyName);
        void ResetChanges();
    }
}
