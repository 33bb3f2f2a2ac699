/*
 * Describes the disposable view model behind a template question's detail pane. It holds the
 * selected question, a flag saying whether one is selected, an EditContext for the form and an
 * attachment count. BindParameters takes the template Guid, Init prepares state, SaveAsync
 * persists edits and ShowQuestionDocumentsModal opens the documents dialog. Change-tracking
 * members report and reset dirty properties.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Model.AuditTemplateSectionQuestionDocument;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.Assured.Admin.AuditTemplates.QuestionDetails
{
    public interface IAuditTemplateSectionQuestionDetailsViewModel : IDisposable
    {
        EditContext EditContext { get; set; }
        bool HasSelectedQuestion { get; set; }
        AuditTemplateSectionQuestionModel SelectedQuestion { get; set; }
        int AttachmentCount { get; set; }
        void Init();
        Task SaveAsync();
        Task ShowQuestionDocumentsModal();
        event PropertyChangedEventHandler PropertyChanged;
        void DisableChangeTracking();
        void EnableChangeTracking(params string[] propertyNames);
        bool IsAnyTrackedPropertyDirty();
        bool IsDirty(string propertyName);
        void ResetChanges();
        void BindParameters(Guid templateId);
    }
}
