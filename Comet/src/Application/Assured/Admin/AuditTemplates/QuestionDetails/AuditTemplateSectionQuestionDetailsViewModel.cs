/*
 * Holds the question currently selected in an audit template for the details page. Init subscribes
 * to the template service's SelectedQuestion stream. Each non-null question becomes
 * SelectedQuestion and gets a fresh EditContext and attachment count, while null only clears the
 * flag and the count. SaveAsync validates through that context and sends the question to the
 * service. ShowQuestionDocumentsModal saves first and then opens the documents modal for the
 * stored template id and the question's id.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.QuestionDetails
{
    public class AuditTemplateSectionQuestionDetailsViewModel : ViewModelBase, IAuditTemplateSectionQuestionDetailsViewModel, IDisposable
    {
        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly IAuditTemplateUiService auditTemplateUiService;
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        private int attachmentCount;

        private EditContext editContext;

        /// <summary>
        /// Set true only by a non-null question from the stream and false by a null one, so the
        /// page can tell whether details exist to show.
        /// </summary>
        private bool hasSelectedQuestion;

        private AuditTemplateSectionQuestionModel selectedQuestion;

        /// <summary>
        /// Supplied through BindParameters and used only to open the documents modal.
        /// </summary>
        private Guid templateId;

        public AuditTemplateSectionQuestionDetailsViewModel(
        IAuditTemplateUiService auditTemplateUiService,
        IAssuredModalUiService assuredModalUiService)
        {
            this.auditTemplateUiService = auditTemplateUiService;
            this.assuredModalUiService = assuredModalUiService;
        }

        public int AttachmentCount
        {
            get => this.attachmentCount;
            set => this.SetValue(ref this.attachmentCount, value);
        }

        public EditContext EditContext
        {
            get => this.editContext;
            set => this.SetValue(ref this.editContext, value, true);
        }

        public bool HasSelectedQuestion
        {
            get => this.hasSelectedQuestion;
            set => this.SetValue(ref this.hasSelectedQuestion, value);
        }

        public AuditTemplateSectionQuestionModel SelectedQuestion
        {
            get => this.selectedQuestion;
            set => this.SetValue(ref this.selectedQuestion, value, true);
        }

        public void Dispose()
        {
            this.subscriptionSink?.Dispose();
        }

        /// <summary>
        /// Nothing sets SelectedQuestion or EditContext until this subscription delivers a non-null
        /// question.
        /// </summary>
        public void Init()
        {
            this.subscriptionSink.Add(this.auditTemplateUiService.SelectedQuestion.Subscribe(this.OnNextSelectedQuestion));
        }

        public void BindParameters(Guid templateId)
        {
            this.templateId = templateId;
        }

        public async Task SaveAsync()
        {
            // EditContext stays null until a question arrives, so saving requires a selection to
            // exist first.
            if (this.EditContext.Validate())
            {
                await this.auditTemplateUiService.UpdateSectionQuestionAsync(this.SelectedQuestion);
            }
        }

        public async Task ShowQuestionDocumentsModal()
        {
            // The save runs first so that edits reach the service before the documents modal
            // opens. A failed validation skips the update, but the modal still opens.
            await this.SaveAsync();

            await this.assuredModalUiService.ShowQuestionDocumentsModal(
                this.templateId,
                this.SelectedQuestion.AuditTemplateSectionQuestionId);
        }

        private void OnNextSelectedQuestion(AuditTemplateSectionQuestionModel selectedQuestion)
        {
            if (selectedQuestion != null)
            {
                this.SelectedQuestion = selectedQuestion;
                // A new EditContext is made for each question, so validation state from the
                // previous question does not carry over.
                this.EditContext = new EditContext(this.SelectedQuestion);
                this.HasSelectedQuestion = true;
                // For example, a null or empty document collection gives 0, and a collection of 3
                // documents gives 3.
                this.AttachmentCount = selectedQuestion.AuditTemplateSectionQuestionDocuments?.Any() == true
                                           ? selectedQuestion.AuditTemplateSectionQuestionDocuments.Count
                                           : 0;
            }
            else
            {
                // A null question keeps the previous SelectedQuestion and EditContext. Only the
                // flag and the count are reset.
                this.HasSelectedQuestion = false;
                this.AttachmentCount = 0;
            }
        }

        /// <summary>
        /// These explicit interface members forward to the base class's change tracking, so callers
        /// holding the interface reach the same tracking state.
        /// </summary>
        void IAuditTemplateSectionQuestionDetailsViewModel.DisableChangeTracking()
        {
            base.DisableChangeTracking();
        }

        void IAuditTemplateSectionQuestionDetailsViewModel.EnableChangeTracking(string[] propertyNames)
        {
            base.EnableChangeTracking(propertyNames);
        }

        bool IAuditTemplateSectionQuestionDetailsViewModel.IsAnyTrackedPropertyDirty()
        {
            return base.IsAnyTrackedPropertyDirty();
        }

        bool IAuditTemplateSectionQuestionDetailsViewModel.IsDirty(string propertyName)
        {
            return base.IsDirty(propertyName);
        }

        void IAuditTemplateSectionQuestionDetailsViewModel.ResetChanges()
        {
            base.ResetChanges();
        }
    }
}
