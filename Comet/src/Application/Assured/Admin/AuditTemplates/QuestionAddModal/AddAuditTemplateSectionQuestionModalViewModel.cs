/*
 * Backs the add-question modal. Init must run first: it stores the dialog reference and section id
 * and builds the EditContext that AddQuestion validates through. AddQuestion sends QuestionName
 * and the stored section id to the template service and closes the dialog only when the service
 * returns a question.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.QuestionAddModal
{
    public class AddAuditTemplateSectionQuestionModalViewModel : ViewModelBase, IDisposable
    {
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private readonly IAuditTemplateUiService auditTemplateUiService;

        private ModalDialogReference modalDialogReference;

        private string questionName;

        private Guid sectionId;

        private EditContext editContext;

        public AddAuditTemplateSectionQuestionModalViewModel(IAuditTemplateUiService auditTemplateUiService)
        {
            this.auditTemplateUiService = auditTemplateUiService;
        }

        public EditContext EditContext
        {
            get => this.editContext; 
            set => this.SetValue(ref this.editContext, value, true);
        }

        public string QuestionName
        {
            get => this.questionName;
            set => this.SetValue(ref this.questionName, value);
        }

        public async Task AddQuestion()
        {
            // Validation runs over this view model's own properties, because Init wrapped the view
            // model itself in the EditContext.
            if (this.EditContext.Validate())
            {
                AuditTemplateSectionQuestionModel result =
                    await this.auditTemplateUiService.AddSectionQuestionAsync(this.QuestionName, this.sectionId);

                // A null result leaves the modal open with its input intact.
                if (result != null)
                {
                    this.modalDialogReference.Close();
                }
            }
        }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public void Init(ModalDialogReference modalDialogReference, Guid sectionId)
        {
            this.modalDialogReference = modalDialogReference;
            this.sectionId = sectionId;
            // The EditContext is built over this view model rather than over a model object, so
            // QuestionName is the field the form validates.
            this.EditContext = new EditContext(this);
        }
    }
}
