/*
 * Backs the disposable form that creates or edits an audit template. OnNextScoringSets and
 * OnNextTemplate accept incoming scoring sets and template data into the model. ApprovalRequired
 * and ReviewRequired have matching toggle methods, and ShowIdenticalNameError marks a duplicate
 * name. SaveTemplateAsync persists the template, and ShowAttachmentsModalAsync opens the
 * supporting attachments.
 */
using Comet.Model.AuditTemplate;
using Comet.Model.ScoringSet;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.Template
{
    public interface IAuditTemplateViewModel : IDisposable
    {
        AuditTemplateModel AuditTemplate { get; set; }

        EditContext EditContext { get; set; }

        bool IsEdit { get; set; }

        bool IsInitialised { get; set; }

        List<ScoringSetModel> ScoringSets { get; set; }

        bool ShowIdenticalNameError { get; set; }

        bool ApprovalRequired { get; set; }

        bool ReviewRequired { get; set; }

        int AttachmentCount { get; set; }

        /// <summary>
        /// The Guid is nullable, so a caller can initialise without an existing template, such as
        /// when creating a new one.
        /// </summary>
        Task InitAsync(Guid? auditTemplateId);

        void OnNextScoringSets(List<ScoringSetModel> scoringSets);
        void OnNextTemplate(AuditTemplateModel auditTemplateModel);
        Task SaveTemplateAsync();
        Task ShowAttachmentsModalAsync();
        void ToggleCanEdit();
        void ToggleApprovalRequired();
        void ToggleReviewRequired();

        event PropertyChangedEventHandler PropertyChanged;
        void DisableChangeTracking();
        void EnableChangeTracking(params string[] propertyNames);
        bool IsAnyTrackedPropertyDirty();
        bool IsDirty(string propertyName);
        void ResetChanges();
    }
}
