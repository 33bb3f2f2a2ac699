/*
 * Opens the modals of the Assured area by extending ICometModalUiService and IUiService with one
 * method per dialog, each keyed by the Guid or model it works on. Most return a bare Task. The two
 * score dialogs return a bool, the copy-template dialog returns a template list, and the audit
 * attachments dialog returns its ModalDialogResult and takes the attachments service and a
 * read-only flag from the caller.
 */
using Comet.Assured.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.Audit;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.AuditTemplate;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces;

public interface IAssuredModalUiService : ICometModalUiService, IUiService
{
    Task ShowQuestionModal(AuditSectionQuestionModel question, bool isReview);
    /// <summary>
    /// showActions defaults to false, so callers that omit it open the finding modal without that
    /// option.
    /// </summary>
    Task ShowFindingModal(AuditSectionQuestionFindingModel finding, bool showActions = false);
    Task ShowRemedialActionModal(Guid findingId);
    Task ShowCreateQuestionModal(Guid auditAuditId, Guid auditSectionId);
    Task ShowSupportingAttachmentsModal(Guid auditTemplateId);
    Task<bool> ShowScoreAddModalAsync();

    Task<bool> ShowScoreEditModalAsync(Guid scoreId);

    Task ShowAddAuditTemplateSectionModal(Guid auditTemplateId);
    Task ShowEditAuditTemplateSectionModal(Guid auditTemplateSectionId);
    Task ShowAuditModal(Guid auditId);
    Task ShowAddAuditTemplateSectionQuestionModal(Guid sectionId);
    Task ShowEditAuditTemplateSectionQuestionModal(Guid sectionQuestionId);
    Task<List<AuditTemplateModel>> ShowCopyTemplateModal(Guid auditTemplateId);
    Task ShowQuestionDocumentsModal(Guid templateId, Guid questionId);

    Task ShowTORModal(Guid auditId);
    Task ShowAuditLogModal(Guid auditId);

    Task<ModalDialogResult> ShowAuditAttachmentsModal(Guid auditId, IAuditAttachmentsUiService auditAttachmentsUiService, bool readOnly);
}
