/*
 * Loads one section question through the audit template UI service and exposes its name for
 * editing, with an EditContext built over this view model. On save it validates, copies the name
 * back onto the loaded model, stores it through the service and closes the dialog. InitAsync must
 * finish before SaveQuestion, since it sets the dialog reference, the question and the EditContext
 * that saving depends on.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.QuestionEditModal
{
    public class EditAuditTemplateSectionQuestionModalViewModel : ViewModelBase
    {
        private readonly IAuditTemplateUiService auditTemplateUiService;

        private EditContext editContext;

        private bool isQuestionLoaded;

        private ModalDialogReference modalDialogReference;

        private AuditTemplateSectionQuestionModel question;

        private string questionName;

        public EditAuditTemplateSectionQuestionModalViewModel(IAuditTemplateUiService auditTemplateUiService)
        {
            this.auditTemplateUiService = auditTemplateUiService;
        }
        public EditContext EditContext { get => editContext; set => SetValue(ref editContext, value); }
        public bool IsQuestionLoaded { get => isQuestionLoaded; set => SetValue(ref isQuestionLoaded, value); }
        public string QuestionName { get => questionName; set => SetValue(ref questionName, value); }
        public async Task InitAsync(ModalDialogReference modalDialogReference, Guid questionId)
        {
            this.modalDialogReference = modalDialogReference;
            this.question = await auditTemplateUiService.GetQuestionAsync(questionId);

            QuestionName = question.Name;
            // The view model itself is the edit model, so validation runs against QuestionName and
            // not against the loaded question.
            EditContext = new EditContext(this);
            // Set last, once the name and EditContext already exist.
            IsQuestionLoaded = true;
        }
        public async Task SaveQuestion()
        {
            // When validation fails, nothing is written and the dialog stays open.
            if (!EditContext.Validate())
            {
                return;
            }

            this.question.Name = QuestionName;

            await auditTemplateUiService.UpdateSectionQuestionAsync(question);
            // Closing waits for the update, so if the update throws the dialog is not closed.
            modalDialogReference.Close();
        }
    }
}
