/*
 * Backs the modal that adds a question to an audit section. Init receives the dialog reference
 * plus the audit and section Guids, CreateModel and EditContext back the form, and SaveChanges
 * commits it. Unlike the other view model interfaces here, it does not extend IDisposable.
 */
using Comet.Model.AuditSectionQuestion;
using Microsoft.AspNetCore.Components.Forms;
using System.ComponentModel;
using System;
using Comet.DialogSystem;
using System.Threading.Tasks;

namespace Comet.Application.Assured.AuditFindings.Sections.CreateQuestion
{
    public interface ICreateQuestionModalViewModel
    {
        AuditSectionQuestionCreateModel CreateModel { get; set; }

        EditContext EditContext { get; set; }

        void Init(ModalDialogReference modalDialogReference, Guid auditId, Guid auditSectionId);
        Task SaveChanges();

        event PropertyChangedEventHandler PropertyChanged;
        void DisableChangeTracking();
        void EnableChangeTracking(params string[] propertyNames);
        bool IsAnyTrackedPropertyDirty();
        bool IsDirty(string propertyName);
        void ResetChanges();
    }
}
