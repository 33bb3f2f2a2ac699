/*
 * Lists the questions of whichever audit template section the audit template UI service has
 * selected, and tracks the current template and selected question from that service's observable
 * streams. Init subscribes to the three streams and keeps the subscriptions in a
 * CompositeDisposable until Dispose. Add, edit, delete and reorder commands go through the modal
 * and template services. After a delete or reorder, the current section is passed back to
 * SetSelectedSection. After an edit, the template is reloaded using the id captured from the
 * template stream.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.AuditTemplate;
using Comet.Model.AuditTemplateSection;
using Comet.Model.AuditTemplateSectionQuestion;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.Questions
{
    public class AuditTemplateSectionQuestionsViewModel : ViewModelBase, IDisposable
    {
        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly IAuditTemplateUiService auditTemplateUiService;

        /// <summary>
        /// Last template id received from CurrentTemplate, used by EditQuestionAsync to reload the
        /// template.
        /// </summary>
        private Guid auditTemplateId;

        private bool hasSections;

        private bool hasSectionQuestions;

        private List<AuditTemplateSectionQuestionModel> sectionQuestions;

        private AuditTemplateSectionQuestionModel selectedQuestion;

        private AuditTemplateSectionModel selectedSection;

        /// <summary>
        /// Holds every subscription made in Init, so a single Dispose call ends them all.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        public AuditTemplateSectionQuestionsViewModel(IAuditTemplateUiService auditTemplateUiService, IAssuredModalUiService assuredModalUiService)
        {
            this.auditTemplateUiService = auditTemplateUiService;
            this.assuredModalUiService = assuredModalUiService;
        }

        public bool HasSections
        {
            get => hasSections;
            set => SetValue(ref hasSections, value);
        }

        public bool HasSectionQuestions
        {
            get => hasSectionQuestions;
            set => SetValue(ref hasSectionQuestions, value);
        }

        public List<AuditTemplateSectionQuestionModel> SectionQuestions
        {
            get => sectionQuestions;
            set => SetValue(ref sectionQuestions, value);
        }

        public AuditTemplateSectionQuestionModel SelectedQuestion
        {
            get => selectedQuestion;
            set => SetValue(ref selectedQuestion, value);
        }

        public async Task AddQuestion()
        {
            // Opens the add dialog for the id of the section last received from
            // SelectedTemplateSection.
            await assuredModalUiService.ShowAddAuditTemplateSectionQuestionModal(selectedSection.AuditTemplateSectionId);
        }

        public async Task DeleteQuestionAsync(Guid sectionQuestionId)
        {
            // The confirmation result decides whether anything is deleted; a false answer leaves
            // the data and the selection untouched.
            var isDeleted = await assuredModalUiService.ConfirmYesNoAsync(
                "Delete Question?",
                "Are you sure you want to delete this Question?, This action cannot be undone"
            );

            if (isDeleted)
            {
                await auditTemplateUiService.DeleteSectionQuestion(sectionQuestionId);
                auditTemplateUiService.SetSelectedSection(selectedSection);
            }
        }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public async Task EditQuestionAsync(Guid questionId)
        {
            await assuredModalUiService.ShowEditAuditTemplateSectionQuestionModal(questionId);
            // Runs only after the edit dialog task completes, reloading the template by the id
            // from the latest CurrentTemplate value.
            await auditTemplateUiService.LoadTemplateAsync(auditTemplateId);
        }

        public string GetQuestionCssClass(Guid auditTemplateSectionQuestionId)
        {
            // With no selected question the left side is null and never equals the id, so only the
            // plain class is returned; selecting question A adds the extra class to A's row alone.
            return selectedQuestion?.AuditTemplateSectionQuestionId == auditTemplateSectionQuestionId
                ? "section-question section-question-selected"
                : "section-question";
        }

        public void Init()
        {
            subscriptionSink.Add(auditTemplateUiService.CurrentTemplate.Subscribe(OnNextTemplate));
            subscriptionSink.Add(auditTemplateUiService.SelectedTemplateSection.Subscribe(OnNextSelectedSection));
            subscriptionSink.Add(auditTemplateUiService.SelectedQuestion.Subscribe(OnNextSelectedQuestion));

        }

        public void SelectQuestion(AuditTemplateSectionQuestionModel question)
        {
            auditTemplateUiService.SetSelectedQuestion(question);
        }

        public async Task UpdateQuestionsOrderAsync()
        {
            // Rewrites Order from each question's current list position, so a list [C, A, B]
            // becomes C=0, A=1, B=2 whatever their earlier values were.
            for (var i = 0; i < SectionQuestions.Count; i++)
            {
                SectionQuestions[i].Order = i;
            }

            await auditTemplateUiService.UpdateOrderOfSectionQuestionsAsync(SectionQuestions);
            // Passes the same section back to the service's selection after the new order is
            // saved.
            auditTemplateUiService.SetSelectedSection(selectedSection);
        }

        private void OnNextTemplate(AuditTemplateModel auditTemplateModel)
        {
            auditTemplateId = auditTemplateModel.AuditTemplateId;
        }

        private void OnNextSelectedQuestion(AuditTemplateSectionQuestionModel selectedQuestion)
        {
            SelectedQuestion = selectedQuestion;
        }

        private void OnNextSelectedSection(AuditTemplateSectionModel selectedSection)
        {
            this.selectedSection = selectedSection;
            HasSections = selectedSection != null;
            // A null section yields an empty list, so SectionQuestions is not null after a section
            // value arrives and HasSectionQuestions becomes false. Otherwise the list is the
            // section's own list instance, so the Order writes in UpdateQuestionsOrderAsync change
            // those same models.
            SectionQuestions = selectedSection?.AuditTemplateSectionQuestions ?? new List<AuditTemplateSectionQuestionModel>();
            HasSectionQuestions = SectionQuestions.Any();
        }
    }
}
