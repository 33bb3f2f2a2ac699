/*
 * Opens the Assured module's modal dialogs through one injected dialog service. These cover audit
 * template sections and questions, audits, findings, remedial actions, scoring entries, terms of
 * reference, audit logs and attachments. Each method packs its arguments into a
 * ModalDialogParameters collection, shows the dialog type and awaits its DialogResult, so the
 * returned task finishes only when that dialog closes. Most methods discard the result, while the
 * template copy, score and attachment methods return all or part of it. The stored dialog service
 * is the only state the methods share, so they can be called in any order.
 */
using Blazored.LocalStorage;
using Comet.Application.Assured.Admin.AuditTemplates.QuestionAddModal;
using Comet.Application.Assured.Admin.AuditTemplates.QuestionDocuments;
using Comet.Application.Assured.Admin.AuditTemplates.QuestionEditModal;
using Comet.Application.Assured.Admin.AuditTemplates.SectionAddModal;
using Comet.Application.Assured.Admin.AuditTemplates.SectionEditModal;
using Comet.Application.Assured.Admin.AuditTemplates.SupportingAttachments;
using Comet.Application.Assured.Admin.AuditTemplates.TemplateCloneModal;
using Comet.Application.Assured.Admin.ScoringSystem;
using Comet.Application.Assured.AuditFindings.Sections.CreateQuestion;
using Comet.Application.Assured.AuditLogModal;
using Comet.Application.Assured.AuditModal;
using Comet.Application.Assured.FindingModal;
using Comet.Application.Assured.QuestionModal;
using Comet.Application.Assured.TermsOfReference;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Assured.Services.Interfaces;
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.DialogSystem.Services;
using Comet.Model.AuditSection;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.AuditTemplate;
using Comet.Services;
using Comet.Shared.Abstractions;
using Comet.Shared.AttachmentsModal;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.DropDowns;

namespace Comet.Application.Assured.Services
{
    /// <summary>
    /// Adds the Assured dialogs on top of CometModalUiService, which is built with the first
    /// constructor argument, while every method here goes through the second.
    /// </summary>
    public class AssuredModalUiService : CometModalUiService, IAssuredModalUiService
    {
        /// <summary>
        /// The dialog service used by every Show method in this class; the base class keeps its own
        /// reference to the other constructor argument.
        /// </summary>
        private readonly IModalDialogService modalDialogService;

        /// <summary>
        /// modalService goes to the base constructor and modalDialogService is kept here; whether
        /// both are the same instance depends on what the caller supplies.
        /// </summary>
        public AssuredModalUiService(IModalDialogService modalService, IModalDialogService modalDialogService)
            : base(modalService)
        {
            this.modalDialogService = modalDialogService;
        }

        public async Task ShowAddAuditTemplateSectionModal(Guid auditTemplateId)
        {
            // Keys built with nameof follow a rename of the dialog's property, so a key cannot
            // silently stop matching the parameter the dialog reads.
            var parameters = new ModalDialogParameters
            {
                { nameof(AddAuditTemplateSectionModal.AuditTemplateId), auditTemplateId }
            };

            // Awaiting DialogResult holds the caller until the dialog closes; the result itself is
            // dropped, so a confirmed close and a cancel look the same to the caller.
            await modalDialogService.Show<AddAuditTemplateSectionModal>(parameters).DialogResult;
        }

        public async Task ShowAddAuditTemplateSectionQuestionModal(Guid sectionId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(AddAuditTemplateSectionQuestionModal.SectionId), sectionId }
            };

            await modalDialogService.Show<AddAuditTemplateSectionQuestionModal>(parameters).DialogResult;
        }

        public async Task ShowAuditModal(Guid auditId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(AuditDialog.AuditId), auditId}
            };

            await modalDialogService.Show<AuditDialog>(parameters).DialogResult;
        }

        public async Task<List<AuditTemplateModel>> ShowCopyTemplateModal(Guid auditTemplateId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(TemplateCloneModal.AuditTemplateId), auditTemplateId }
            };

            var result = await modalDialogService.Show<TemplateCloneModal>(parameters).DialogResult;

            // Reads the data the clone dialog closed with as a list of AuditTemplateModel, which
            // the caller receives as it came from the dialog.
            return result.GetResult<List<AuditTemplateModel>>();
        }

        public async Task ShowCreateQuestionModal(Guid auditId, Guid auditSectionId)
        {
            // Both the audit and its section are passed, so the new question is created against
            // that specific section of that audit.
            var parameters = new ModalDialogParameters
            {
                { nameof(CreateQuestionModal.AuditId), auditId },
                {nameof(CreateQuestionModal.AuditSectionId), auditSectionId},
            };

            await modalDialogService.Show<CreateQuestionModal>(parameters).DialogResult;
        }

        public async Task ShowEditAuditTemplateSectionModal(Guid auditTemplateSectionId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(EditAuditTemplateSectionModal.SectionId), auditTemplateSectionId }
            };

            await modalDialogService.Show<EditAuditTemplateSectionModal>(parameters).DialogResult;
        }

        public async Task ShowEditAuditTemplateSectionQuestionModal(Guid sectionQuestionId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(EditAuditTemplateSectionQuestionModal.QuestionId), sectionQuestionId }
            };

            await modalDialogService.Show<EditAuditTemplateSectionQuestionModal>(parameters).DialogResult;
        }

        public async Task ShowFindingModal(AuditSectionQuestionFindingModel finding, bool showActions = false)
        {
            // ShowActions is passed as given, and it is false whenever the caller leaves out the
            // argument.
            var parameters = new ModalDialogParameters
            {
                { nameof(FindingDialog.Finding), finding },
                {nameof(FindingDialog.ShowActions), showActions }
            };

            await modalDialogService.Show<FindingDialog>(parameters).DialogResult;
        }

        public async Task ShowQuestionDocumentsModal(Guid templateId, Guid questionId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(QuestionDocumentsModal.TemplateId), templateId},
                { nameof(QuestionDocumentsModal.QuestionId), questionId}
            };

            await modalDialogService.Show<QuestionDocumentsModal>(parameters).DialogResult;
        }

        public async Task ShowQuestionModal(AuditSectionQuestionModel question, bool isReview)
        {
            // IsReview is forwarded unchanged, so the same QuestionDialog serves both the review
            // case and the normal case depending on the caller's flag.
            var parameters = new ModalDialogParameters
            {
                { nameof(QuestionDialog.Question), question },
                { nameof(QuestionDialog.IsReview), isReview}
            };

            await modalDialogService.Show<QuestionDialog>(parameters).DialogResult;
        }

        public async Task ShowRemedialActionModal(Guid findingId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(AddRemedialActionModal.FindingId), findingId }
            };

            await modalDialogService.Show<AddRemedialActionModal>(parameters).DialogResult;
        }

        public async Task<bool> ShowScoreAddModalAsync()
        {
            // An empty collection is passed because the add dialog takes no input and starts from
            // a blank score.
            var parameters = new ModalDialogParameters();

            var result = await modalDialogService.Show<ScoreAddModal>(parameters).DialogResult;

            // Returns true when the dialog closed without being cancelled, for example after a
            // save, and false on cancel, so callers can tell the two apart.
            return !result.Cancelled;
        }

        public async Task<bool> ShowScoreEditModalAsync(Guid scoreId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(ScoreEditModal.ScoreId), scoreId }
            };

            var result = await modalDialogService.Show<ScoreEditModal>(parameters).DialogResult;

            // Same rule as the add dialog: true only when the edit dialog was not cancelled.
            return !result.Cancelled;
        }

        public async Task ShowSupportingAttachmentsModal(Guid auditTemplateId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(SupportingAttachmentsModal.AuditTemplateId), auditTemplateId }
            };

            await modalDialogService.Show<SupportingAttachmentsModal>(parameters).DialogResult;
        }

        public async Task ShowTORModal(Guid auditId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(TermsOfReferenceModal.AuditId), auditId }
            };

            await modalDialogService.Show<TermsOfReferenceModal>(parameters).DialogResult;
        }

        public async Task ShowAuditLogModal(Guid auditId)
        {
            var parameters = new ModalDialogParameters
            {
                { nameof(AssuredAuditLogModal.AuditId), auditId }
            };

            await modalDialogService.Show<AssuredAuditLogModal>(parameters).DialogResult;
        }

        /// <summary>
        /// Unlike the other methods, this one hands the dialog a caller-supplied service instance
        /// as well as plain values, and it fixes the parent entity to "Audit" with the audit id as
        /// its key.
        /// </summary>
        public async Task<ModalDialogResult> ShowAuditAttachmentsModal(Guid auditId, IAuditAttachmentsUiService auditAttachmentsUiService, bool readOnly)
        {
            // Only ParentEntityId and ParentEntity take their keys from AttachmentsModal.
            // "UiService" and "ReadOnly" are literal strings, so they have to match the parameter
            // names on AttachmentsModal exactly, or those values never reach the dialog.
            ModalDialogParameters parameters = new()
            {
                {nameof(AttachmentsModal.ParentEntityId), auditId},
                {nameof(AttachmentsModal.ParentEntity), "Audit" },
                {"UiService", auditAttachmentsUiService },
                {"ReadOnly", readOnly}
            };

            var result = await modalDialogService.Show<AttachmentsModal>(parameters).DialogResult;

            // The whole ModalDialogResult is returned unchanged, leaving the caller to check
            // Cancelled or read any returned data itself.
            return result;
        }
    }
}
