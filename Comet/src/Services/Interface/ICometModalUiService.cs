using System;
using System.Threading.Tasks;
using Comet.Common.Permissions;
using Comet.DialogSystem;
using Comet.Model.Models.Barrier;
using Comet.Model.Category;
using Comet.Model.Location;
using Comet.Model.Models.ReleaseNote;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using System.Collections.Generic;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixScoreLocation;


namespace Comet.Services.Interface
{
    /// <summary>
    /// Interface of Comet Modal Ui Service
    /// </summary>
    public interface ICometModalUiService : IUiService
    {
        /// <summary>
        /// Returns Ok Cancel Modal
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        Task<bool> ConfirmOkCancel(string title, string message);
        /// <summary>
        /// Returns Yes or No Modal
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        Task<bool> ConfirmYesNoAsync(string title, string message);

    /// <summary>
    /// Overload of the two-argument ConfirmYesNoAsync above that also takes button captions. A call
    /// that passes only a title and a message binds to the two-argument overload, because C#
    /// prefers the candidate that needs no default values filled in. So this overload is reached
    /// only when at least one caption argument is written out, even if that argument is null. Both
    /// captions default to null, so a caller can set one caption and leave the other at its
    /// default.
    /// </summary>
    Task<bool> ConfirmYesNoAsync(string title, string message, string yesButtonContent = null, string noButtonContent = null);

        /// <summary>
        /// Takes no title or message, so any text this dialog shows comes from the implementation,
        /// not from the caller.
        /// </summary>
        Task<bool> ConfirmNavigationWithPendingChanges();

        /// <summary>
        /// Returns message Modal 
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="buttonText"></param>
        /// <returns></returns>
        Task MessageBox(string title, string message, string buttonText = null);
        /// <summary>
        /// Shows Action Log Model
        /// </summary>
        /// <param name="title"></param>
        /// <param name="investigationActionId"></param>
        /// <returns></returns>
        Task<bool> ShowActionLogModal(string title, Guid investigationActionId);
        /// <summary>
        /// Shows Action Model
        /// </summary>
        /// <param name="actionEntityId"></param>
        /// <returns></returns>
        Task<bool> ShowActionModal(Guid actionEntityId);
        /// <summary>
        /// Shows Action readonly Model
        /// </summary>
        /// <param name="investigationActionId"></param>
        /// <returns></returns>
        Task ShowActionReadOnlyModal(Guid investigationActionId);
        /// <summary>
        /// Shows Investigation User Role Model
        /// </summary>
        /// <returns></returns>
        Task ShowAddInvestigationUserRoleModal();
        /// <summary>
        /// Shows Chatbox Model
        /// </summary>
        /// <param name="commentUiService"></param>
        /// <param name="entityId"></param>
        /// <param name="disabled"></param>
        /// <returns></returns>
        Task ShowChatboxModal(ICommentUiService commentUiService, Guid entityId, bool? disabled = null);
        /// <summary>
        /// Shows CometFactor Event Model
        /// </summary>
        /// <param name="useEventDataMode"></param>
        /// <returns></returns>
        Task<bool> ShowCometFactorEventModal(bool useEventDataMode = false);
        /// <summary>
        /// Shows CometFactor OptOut Model
        /// </summary>
        /// <returns></returns>
        Task<ModalDialogResult> ShowCometFactorOptOutModal();
        /// <summary>
        /// Show Human Factor Intro Modal
        /// </summary>
        /// <returns></returns>
        Task ShowCometLiteAdviceModal();
        /// <summary>
        /// Show Human Factor Lightbox Modal
        /// </summary>
        /// <returns></returns>
        Task<ModalDialogResult> ShowCometLiteLightBoxModal(bool isEdit);
        /// <summary>
        /// Shows Barrier Modal
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task ShowBarrierModal(BarrierDisplayModel model = null);
        /// <summary>
        /// Shows Edit Investigation Modal
        /// </summary>
        /// <param name="investigationId"></param>
        /// <param name="fromAudit"></param>
        /// <param name="auditId"></param>
        /// <returns></returns>
        Task ShowEditInvestigationModal(Guid investigationId, bool fromAudit = false, Guid auditId = default);
        /// <summary>
        /// Shows Edit Investigation User Role Model
        /// </summary>
        /// <param name="investigationUserRoleId"></param>
        /// <returns></returns>
        Task ShowEditInvestigationUserRoleModal(Guid investigationUserRoleId);
        /// <summary>
        /// Shows Event Data Editor Modal
        /// </summary>
        /// <param name="readOnlyMode"></param>
        /// <param name="isOnSidGrid"></param>
        /// <returns></returns>
        Task<ModalResults.EventDataEditorModalResult> ShowEventDataEditorModal(bool readOnlyMode, bool isOnSidGrid);
        /// <summary>
        /// Shows Event Editor Model
        /// </summary>
        /// <param name="readOnlyMode"></param>
        /// <param name="isOnSidGrid"></param>
        /// <returns></returns>
        Task<ModalResults.EventEditorModalResult> ShowEventEditorModal(bool readOnlyMode, bool isOnSidGrid);
        /// <summary>
        /// Shows Evidence Model
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<string> ShowEvidenceModal(Application.Investigation.HumanFactorsAnalysis.HFPostModel model);
        /// <summary>
        /// Shows Information Model
        /// </summary>
        /// <param name="information"></param>
        /// <returns></returns>
        Task ShowInformationModal(string information);
        /// <summary>
        /// Shows Event Insert Model
        /// </summary>
        /// <param name="investigationId"></param>
        /// <param name="targetInvestigationEventId"></param>
        /// <param name="insertLeft"></param>
        /// <returns></returns>
        Task ShowInsertEventModal(Guid investigationId, Guid targetInvestigationEventId, bool insertLeft);
        /// <summary>
        /// Opens investigation attachments modal
        /// </summary>
        /// <param name="investigationId"></param>
        /// <param name="investigationAttachmentsUiService"></param>
        /// <param name="readOnly"></param>
        /// <returns></returns>
        Task<ModalDialogResult> ShowInvestigationAttachmentsModal(Guid investigationId, IInvestigationDocumentUiService investigationAttachmentsUiService, bool readOnly);
        /// <summary>
        /// Shows audit log modal
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task ShowAuditLogModal(Guid investigationId);
        /// <summary>
        /// Shows Investigation Barrier Help Modal
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task ShowInvestigationBarrierHelpModal(Guid investigationId);
        /// <summary>
        /// Shows Investigation Barrier Model
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task ShowInvestigationBarriersModal(Guid investigationId);
        /// <summary>
        /// Shows Investigation Change Description Model
        /// </summary>
        /// <param name="investigationId"></param>
        /// <param name="investigationChangeId"></param>
        /// <returns></returns>
        Task<bool> ShowInvestigationChangeDescriptionModal(Guid investigationId, Guid investigationChangeId);
        /// <summary>
        /// Shows Investigation Change Model
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task ShowInvestigationChangesModal(Guid investigationId);
        /// <summary>
        /// ChecklistModal
        /// </summary>
        /// <param name="checkList"></param>
        /// <param name="defaultMessage"></param>
        /// <returns></returns>
        Task ShowChecklistModal(List<string> checkList, string defaultMessage = null);
        /// <summary>
        /// Shows Investigation Task Model
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task ShowInvestigationTasksModal(Guid investigationId);
        /// <summary>
        /// Shows Investigation Team Model
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task ShowInvestigationTeamsModal(Guid investigationId);
        /// <summary>
        /// Shows Investigation Team Confirmation Model
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task ShowInvestigationTeamsConfirmationModal(Guid investigationId);
        /// <summary>
        /// Shows Investigation Time log Model
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task ShowInvestigationTimeLogModal(Guid investigationId);
        /// <summary>
        /// Shows Location Model
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="parentLocationId"></param>
        /// <returns></returns>
        Task<bool> ShowLocationModal(Guid locationId, Guid? parentLocationId = null);
        /// <summary>
        /// Shows Location Parent Model
        /// </summary>
        /// <param name="locations"></param>
        /// <param name="parentLocationId"></param>
        /// <returns></returns>
        Task<(bool resultIndicator, Guid? parentLocationId)> ShowLocationParentModal(List<LocationModel> locations, Guid? parentLocationId);
        /// <summary>
        /// Shows Location Tree Model
        /// </summary>
        /// <param name="locations"></param>
        /// <param name="selectedLocationIds"></param>
        /// <param name="allowMultiSelect"></param>
        /// <returns></returns>
        Task<Guid[]> ShowLocationTreeModal(List<LocationTreeModel> locations, Guid[] selectedLocationIds, bool allowMultiSelect);
        /// <summary>
        /// Shows New Investigation Model
        /// </summary>
        /// <param name="fromAudit"></param>
        /// <returns></returns>
        Task ShowNewInvestigationModal(bool fromAudit = false);
        /// <summary>
        /// Shows Investigation from Case Modal
        /// </summary>
        /// <param name="investigationFormat"></param>
        /// <param name="caseId"></param>
        /// <returns></returns>
        Task<bool> ShowInvestigationFromCaseModal(string investigationFormat, Guid caseId);
        /// <summary>
        /// Shows Number Input Model
        /// </summary>
        /// <param name="title"></param>
        /// <param name="item"></param>
        /// <param name="placeholderText"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        Task<int> ShowNumberInputModal(string title, int item, string placeholderText, int? min = null, int? max = null);
        /// <summary>
        /// Shows Preventative Action Modal
        /// </summary>
        /// <param name="cometFactorId"></param>
        /// <param name="investigationRootCauseId"></param>
        /// <returns></returns>
        Task ShowPreventativeActionModal(Guid cometFactorId, Guid investigationRootCauseId);
        /// <summary>
        /// Shows Root Cause Action Model
        /// </summary>
        /// <param name="cometFactorId"></param>
        /// <param name="investigationRootCauseId"></param>
        /// <returns></returns>
        Task ShowRootCauseActionModal(Guid cometFactorId, Guid investigationRootCauseId);
        /// <summary>
        /// Shows Root Cause Action Model
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        Task ShowRootCauseActionModal(Guid actionId);
        /// <summary>
        /// Shows Text Input Modal
        /// </summary>
        /// <param name="title"></param>
        /// <param name="item"></param>
        /// <param name="placeholder"></param>
        /// <returns></returns>
        Task<string> ShowTextInputModalAsync(string title, string item, string placeholder);
        /// <summary>
        /// Shows Glossary Term Model
        /// </summary>
        /// <param name="glossaryTermId"></param>
        /// <returns></returns>
        Task ShowGlossaryTermModal(Guid glossaryTermId);
        /// <summary>
        /// Shows Scoring Set Model
        /// </summary>
        /// <param name="scoringSetId"></param>
        /// <returns></returns>
        Task ShowScoringSetModalAsync(Guid scoringSetId);
        /// <summary>
        /// Shows Document Model
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        Task ShowDocumentModal(Guid documentId);

        /// <summary>
        /// Shows Tags Model
        /// </summary>
        /// <param name="tagId"></param>
        /// <returns></returns>
        Task ShowTagsModal(Guid tagId);

        /// <summary>
        /// Shows Hazards Model
        /// </summary>
        /// <param name="hazardId"></param>
        /// <returns></returns>
        Task ShowHazardsModal(Guid hazardId);

        /// <summary>
        /// Shows User Model
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task ShowUserModal(Guid userId);

        /// <summary>
        /// Shows Basic Action Dialog
        /// </summary>
        /// <returns></returns>
        Task ShowBasicActionModal();

        /// <summary>
        /// Shows Reset Password Model
        /// </summary>
        /// <returns></returns>
        Task ShowResetPasswordModal();

        /// <summary>
        /// to show groups modal
        /// </summary>
        /// <param name="groupId">group's id</param>
        /// <returns></returns>
        Task ShowGroupsModal(Guid groupId);

        /// <summary>
        /// to show categories modal
        /// </summary>
        /// <param name="category">category model</param>
        /// <returns></returns>
        Task ShowCategoriesModal(CategoryModel category = null);

        /// <summary>
        /// to show the role modal
        /// </summary>
        /// <param name="mode">for editing</param>
        /// <returns></returns>
        Task ShowRoleModal(Application.Administration.Roles.RoleDialog.RoleModalMode mode);

        /// <summary>
        /// to show version release note model
        /// </summary>
        /// <param name="releaseNote">release note model</param>
        /// <returns></returns>
        Task ShowVersionReleaseNoteModal(ReleaseNoteModel releaseNote);

        /// <summary>
        /// to show the Case Modal
        /// </summary>
        /// <returns></returns>
        Task<ModalDialogResult> ShowCaseModal();

        /// <summary>
        /// Opens Case Risk Rating Modal.
        /// </summary>
        /// <param name="riskMatrixCaseSnapshot">risk matrix case snapshot</param>
        /// <param name="caseScoreLocation">score location of case</param>
        /// <returns></returns>
        Task<ModalDialogResult> ShowCaseRiskRatingModal(RiskMatrixCaseSnapshotModel riskMatrixCaseSnapshot, RiskMatrixScoreLocationModel caseScoreLocation);

        /// <summary>
        /// to show the shows the modal for creating a case action
        /// </summary>
        /// <param name="caseId">Case's Id</param>
        Task ShowCreateCaseActionModal(Guid caseId);
        /// <summary>
        /// Shows the audit log modal of a case
        /// </summary>
        /// <param name="caseId">Case's Id</param>
        Task ShowCaseAuditLogModal(Guid caseId);

        /// <summary>
        /// Shows the audit log modal for systems settings
        /// </summary>
        Task ShowSystemSettingsAuditLogModal();

        /// <summary>
        /// to show approve/decline modal
        /// </summary>
        /// <typeparam name="TModel">populate model</typeparam>
        /// <param name="IsApproval">to distinguish if email within the argument is approval message</param>
        /// <param name="entityId">entity id</param>
        /// <param name="approvalPermission">integer permission number</param>
        /// <param name="reviewPermission">integer permission number</param>
        /// <param name="reviewId">review id</param>
        /// <param name="inspectionType">inspection type</param>
        /// <param name="incidentType">incident type</param>
        /// <returns></returns>
        Task<ModalDialogResult> ShowRequestReviewModal<TModel>(bool IsApproval, Guid entityId, PermissionSet approvalPermission, PermissionSet reviewPermission, Guid? reviewId, string inspectionType, string incidentType) where TModel : class;

        /// <summary>
        /// Show the hours worked audit log modal
        /// </summary>
        Task ShowHoursWorkedAuditLogModal();
    }
}
