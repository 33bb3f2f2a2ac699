/*
 * Opens each of the application's dialogs through one injected modal dialog service and turns how
 * it closed into something callers can use. Most methods fill a ModalDialogParameters set with
 * string-keyed values, call Show for one dialog component type and await its DialogResult, so each
 * returned task completes only after that dialog closes. A few dialogs are shown with no
 * parameters or with an empty set. Outcomes come back in one of four forms: true when the dialog
 * was not cancelled, a typed payload read with GetResult, the raw ModalDialogResult for the caller
 * to inspect, or nothing. No state is kept between calls, so the methods are independent and each
 * builds its own parameter set.
 */
using Comet.Application.ActionTracker.BasicActionDialog;
using Comet.Application.Administration.Categories;
using Comet.Application.Administration.Documents;
using Comet.Application.Administration.GlossaryTerms;
using Comet.Application.Administration.Groups;
using Comet.Application.Administration.Hazards;
using Comet.Application.Administration.Locations;
using Comet.Application.Administration.Roles.RoleDialog;
using Comet.Application.Administration.Settings.SystemSettingsAuditLog;
using Comet.Application.Administration.Tags.TagModal;
using Comet.Application.Administration.Users;
using Comet.Application.Assured.Admin.ScoringSystem;
using Comet.Application.IncidentManagement.Admin.HoursWorkedAuditLog;
using Comet.Application.IncidentManagement.CaseAuditLog;
using Comet.Application.IncidentManagement.CaseDialog;
using Comet.Application.IncidentManagement.CreateCaseActionModal;
using Comet.Application.IncidentManagement.Workflow.Step2.CaseRiskRatingModal;
using Comet.Application.Investigation.Action;
using Comet.Application.Investigation.ActionLog;
using Comet.Application.Investigation.ActionReadOnly;
using Comet.Application.Investigation.AddInvestigationUserRoleModal;
using Comet.Application.Investigation.Barrier;
using Comet.Application.Investigation.CometFactorEventModal;
using Comet.Application.Investigation.CometFactorOptOutModal;
using Comet.Application.Investigation.EditInvestigationUserRoleModal;
using Comet.Application.Investigation.EventDataEditor;
using Comet.Application.Investigation.EventEditor;
using Comet.Application.Investigation.HumanFactorsAnalysis;
using Comet.Application.Investigation.InvestigationAuditLog;
using Comet.Application.Investigation.InvestigationBarrierHelp;
using Comet.Application.Investigation.InvestigationBarriersModal;
using Comet.Application.Investigation.InvestigationChangeDescription;
using Comet.Application.Investigation.InvestigationChangesModal;
using Comet.Application.Investigation.InvestigationEventInsertModal;
using Comet.Application.Investigation.InvestigationModal;
using Comet.Application.Investigation.InvestigationTasksModal;
using Comet.Application.Investigation.InvestigationTeam;
using Comet.Application.Investigation.InvestigationTeamConfirmChanges;
using Comet.Application.Investigation.PreventativeActions;
using Comet.Application.Investigation.ReviewAndAction;
using Comet.Application.CometLite;
using Comet.Application.CometLite.CometLiteLightboxModal;
using Comet.Common;
using Comet.Common.Permissions;
using Comet.DialogSystem;
using Comet.DialogSystem.Services;
using Comet.ModalResults;
using Comet.Model.Location;
using Comet.Model.Models.Barrier;
using Comet.Model.Models.ReleaseNote;
using Comet.Model.Category;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Security.ResetPassword;
using Comet.Services.Interface;
using Comet.Shared;
using Comet.Shared.AttachmentsModal;
using Comet.Shared.Chatbox;
using Comet.Shared.Components;
using Comet.Shared.Components.ChecklistModal;
using Comet.Shared.Components.Locations;
using Comet.Shared.Components.ReviewAndApproval.SendForReviewModal;
using Comet.Shared.ModalDialogs;
using Comet.Shared.ReleaseNotes;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;

namespace Comet.Services
{
    /// <summary>
    /// Every public method turns typed arguments into a string-keyed parameter set for one dialog.
    /// The keys are plain strings, so the compiler cannot catch a misspelled key, and a renamed
    /// dialog parameter needs its key changed here as well.
    /// </summary>
    public class CometModalUiService : ICometModalUiService, IUiService
    {
        /// <summary>
        /// Set once by the constructor and used by every method. It is the only thing the instance
        /// stores.
        /// </summary>
        private readonly IModalDialogService modalService;
        public CometModalUiService(IModalDialogService modalService)
        {
            this.modalService = modalService;
        }

        /// <summary>
        /// Only Title and Message are sent, so the confirm dialog keeps its own default button
        /// texts. The method returns true when the dialog closes without being cancelled and false
        /// when it is cancelled.
        /// </summary>
        public async Task<bool> ConfirmOkCancel(string title, string message)
        {
            ModalDialogParameters parameters = new();
            parameters.Add("Title", title);
            parameters.Add("Message", message);

            var result = await modalService.Show<ConfirmModal>(parameters).DialogResult;
            return !result.Cancelled;
        }

        /// <summary>
        /// When a caller passes exactly two arguments, C# picks this overload over the
        /// four-parameter one below, because that one would have to fill its optional parameters
        /// with defaults. Both overloads end up showing the localized Yes and No texts.
        /// </summary>
        public async Task<bool> ConfirmYesNoAsync(string title, string message)
        {
            ModalDialogParameters parameters = new();
            parameters.Add("Title", title);
            parameters.Add("Message", message);
            parameters.Add("OkText", Resources.Common.Common.Yes);
            parameters.Add("CancelText", Resources.Common.Common.No);

            var result = await modalService.Show<ConfirmModal>(parameters).DialogResult;
            return !result.Cancelled;
        }

        /// <summary>
        /// Shows yes/no confirmation modal with custom button text
        /// </summary>
        public async Task<bool> ConfirmYesNoAsync(string title, string message, string? yesButtonContent = null, string? noButtonContent = null)
        {
            // A null argument falls back to the localized Yes or No. For example,
            // ConfirmYesNoAsync(t, m, "Delete") shows "Delete" together with the localized No.
            ModalDialogParameters parameters = new();
            parameters.Add("Title", title);
            parameters.Add("Message", message);
            parameters.Add("OkText", yesButtonContent ?? Resources.Common.Common.Yes);
            parameters.Add("CancelText", noButtonContent ?? Resources.Common.Common.No);

            var result = await modalService.Show<ConfirmModal>(parameters).DialogResult;
            return !result.Cancelled;
        }

        /// <summary>
        /// The button texts are literal English strings. The OK button is the discard choice, so
        /// true means the user agreed to leave and lose the changes, and false (Back or cancel)
        /// means stay on the page.
        /// </summary>
        public async Task<bool> ConfirmNavigationWithPendingChanges()
        {
            ModalDialogParameters parameters = new();
            parameters.Add("Title", "Unsaved Changes");
            parameters.Add("Message", "This page has unsaved changes that will be lost if you navigate away.");
            parameters.Add("OkText", "Discard Changes");
            parameters.Add("CancelText", "Back");

            var result = await modalService.Show<ConfirmModal>(parameters).DialogResult;
            return !result.Cancelled;
        }

        public async Task MessageBox(string title, string message, string? buttonText = null)
        {
            ModalDialogParameters parameters = new();
            parameters.Add("Title", title);
            parameters.Add("Message", message);

            // ButtonText is added only when it is non-null and non-empty. Otherwise the key is
            // left out and the message box keeps its own default label.
            if (!string.IsNullOrEmpty(buttonText))
            {
                parameters.Add("ButtonText", buttonText);
            }

            // The call is awaited only to wait for the box to close. The result is ignored, so the
            // caller cannot tell how the box was dismissed.
            await modalService.Show<MessageBox>(parameters).DialogResult;
        }

        /// <summary>
        /// The action id is sent under the key ActionEntityId, the same key that ShowActionModal
        /// and ShowActionReadOnlyModal use. True means the log dialog closed without being
        /// cancelled.
        /// </summary>
        public async Task<bool> ShowActionLogModal(string title, Guid investigationActionId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("Title", title);
            parameters.Add("ActionEntityId", investigationActionId);
            var result = await modalService.Show<ActionLogModal>(parameters).DialogResult;
            return !result.Cancelled;
        }

        public async Task<bool> ShowActionModal(Guid actionEntityId)
        {
            ModalDialogParameters parameters = new();
            parameters.Add("ActionEntityId", actionEntityId);
            var result = await modalService.Show<ActionModal>(parameters).DialogResult;
            return !result.Cancelled;
        }

        /// <summary>
        /// Sends the same key as ShowActionModal but returns nothing, so the caller learns only
        /// that the dialog has closed.
        /// </summary>
        public async Task ShowActionReadOnlyModal(Guid investigationActionId)
        {
            ModalDialogParameters parameters = new();
            parameters.Add("ActionEntityId", investigationActionId);
            await modalService.Show<ActionReadOnlyModal>(parameters).DialogResult;
        }

        /// <summary>
        /// Uses the same two keys as the first RootCauseActionModal overload below, but opens
        /// PreventativeActionModal instead.
        /// </summary>
        public async Task ShowPreventativeActionModal(Guid cometFactorId, Guid investigationRootCauseId)
        {
            ModalDialogParameters parameters = new();
            parameters.Add("CometFactorId", cometFactorId);
            parameters.Add("RootCauseId", investigationRootCauseId);
            await modalService.Show<PreventativeActionModal>(parameters).DialogResult;
        }

        /// <summary>
        /// Two overloads open the same RootCauseActionModal. This one passes CometFactorId and
        /// RootCauseId, and the other passes only ActionId, so the dialog receives one key set or
        /// the other, never both.
        /// </summary>
        public async Task ShowRootCauseActionModal(Guid cometFactorId, Guid investigationRootCauseId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("CometFactorId", cometFactorId);
            parameters.Add("RootCauseId", investigationRootCauseId);
            await modalService.Show<RootCauseActionModal>(parameters).DialogResult;
        }

        public async Task ShowRootCauseActionModal(Guid actionId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("ActionId", actionId);
            await modalService.Show<RootCauseActionModal>(parameters).DialogResult;
        }

        public async Task ShowChatboxModal(ICommentUiService commentUiService, Guid entityId, bool? disabled = null)
        {
            ModalDialogParameters parameters = new();
            parameters.Add("CommentUiService", commentUiService);
            parameters.Add("EntityId", entityId);
            // Disabled is sent only when the caller gives a value. Passing null leaves the key out
            // so the dialog uses its own default, while false is sent explicitly.
            if (disabled.HasValue)
            {
                parameters.Add("Disabled", disabled.Value);
            }
            await modalService.Show<ChatboxModal>(parameters).DialogResult;
        }

        /// <summary>
        /// Unlike the confirm methods, the answer here is the bool payload the dialog closes with,
        /// read through GetResult, not whether the dialog was cancelled.
        /// </summary>
        public async Task<bool> ShowCometFactorEventModal(bool useEventDataMode = false)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("UseEventDataMode", useEventDataMode);
            var result = await modalService.Show<CometFactorEventModal>(parameters).DialogResult;
            return result.GetResult<bool>();
        }

        /// <summary>
        /// No parameters are sent. The raw result is handed back so the caller can check Cancelled
        /// and read any payload itself.
        /// </summary>
        public async Task<ModalDialogResult> ShowCometFactorOptOutModal()
        {
            return await modalService.Show<CometFactorOptOutModal>().DialogResult;
        }

        public async Task ShowCometLiteAdviceModal()
        {
            await modalService.Show<CometLiteAdviceModal>().DialogResult;
        }

        /// <summary>
        /// IsEdit is the only input, and the raw result goes back to the caller unchanged.
        /// </summary>
        public async Task<ModalDialogResult> ShowCometLiteLightBoxModal(bool isEdit)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("IsEdit", isEdit);

            return await modalService.Show<CometLiteLightboxModal>(parameters).DialogResult;
        }

        public async Task ShowBarrierModal(BarrierDisplayModel? barrier = null)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            // A null barrier is replaced with a new BarrierDisplayModel, so the dialog always
            // receives a non-null instance.
            parameters.Add("Barrier", barrier ?? new BarrierDisplayModel());
            await modalService.Show<BarrierModal>(parameters).DialogResult;
        }

        /// <summary>
        /// This is one of three entry points into InvestigationModal, told apart by CreateNew. Here
        /// CreateNew is false and the existing investigation id is sent. auditId defaults to new
        /// Guid(), which is Guid.Empty, and AuditId is sent even when FromAudit is false.
        /// </summary>
        public async Task ShowEditInvestigationModal(Guid investigationId, bool fromAudit = false, Guid auditId = new Guid())
        {
            ModalDialogParameters parameters = new();
            parameters.Add("InvestigationId", investigationId);
            parameters.Add("FromAudit", fromAudit);
            parameters.Add("CreateNew", false);
            parameters.Add("AuditId", auditId);
            await modalService.Show<InvestigationModal>(parameters).DialogResult;
        }

        /// <summary>
        /// This method and ShowEventEditorModal send the same two flags. They differ only in the
        /// dialog type they open and the result type they read back with GetResult.
        /// </summary>
        public async Task<EventDataEditorModalResult> ShowEventDataEditorModal(bool readOnlyMode, bool isOnSidGrid)
        {
            ModalDialogParameters options = new();
            options.Add("IsReadOnly", readOnlyMode);
            options.Add("IsOnSidGrid", isOnSidGrid);
            var result = await modalService.Show<EventDataEditorModal>(options).DialogResult;
            return result.GetResult<EventDataEditorModalResult>();
        }

        public async Task<EventEditorModalResult> ShowEventEditorModal(bool readOnlyMode, bool isOnSidGrid)
        {
            ModalDialogParameters options = new();
            options.Add("IsReadOnly", readOnlyMode);
            options.Add("IsOnSidGrid", isOnSidGrid);
            var result = await modalService.Show<EventEditorModal>(options).DialogResult;
            return result.GetResult<EventEditorModalResult>();
        }

        /// <summary>
        /// The model is passed under the key HFPostModel, and the string the dialog closes with is
        /// returned.
        /// </summary>
        public async Task<string> ShowEvidenceModal(HFPostModel model)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("HFPostModel", model);
            var result = await modalService.Show<EvidenceModal>(parameters).DialogResult;
            return result.GetResult<string>();
        }

        public async Task ShowInformationModal(string information)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            // The key here is the lower-case "information", unlike the capitalised keys used
            // elsewhere, and it must be kept exactly as the dialog expects it.
            parameters.Add("information", information);
            await modalService.Show<InformationModal>(parameters).DialogResult;
        }

        /// <summary>
        /// The target event id is sent under the key InvestigationEventId rather than under the
        /// argument's name. insertLeft is passed through unchanged.
        /// </summary>
        public async Task ShowInsertEventModal(Guid investigationId, Guid targetInvestigationEventId, bool insertLeft)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationId", investigationId);
            parameters.Add("InvestigationEventId", targetInvestigationEventId);
            parameters.Add("InsertLeft", insertLeft);
            await modalService.Show<InvestigationEventInsertModal>(parameters).DialogResult;
        }

        public async Task<ModalDialogResult> ShowInvestigationAttachmentsModal(Guid investigationId, IInvestigationDocumentUiService investigationAttachmentsUiService, bool readOnly)
        {
            // ParentEntity is a localized display name taken from resources, not an id.
            // ParentEntityId carries the id, and UiService hands the dialog the caller's
            // attachments service. The raw result is returned.
            ModalDialogParameters options = new();
            options.Add("ParentEntityId", investigationId);
            options.Add("ParentEntity", Resources.InvestigateModule.Investigation.Investigation.Investigation.InvestigationName);
            options.Add("UiService", investigationAttachmentsUiService);
            options.Add("ReadOnly", readOnly);
            var result = await modalService.Show<AttachmentsModal>(options).DialogResult;
            return result;
        }

        public async Task ShowAuditLogModal(Guid investigationId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationId", investigationId);
            await modalService.Show<InvestigationAuditLogModal>(parameters).DialogResult;
        }

        public async Task ShowInvestigationBarrierHelpModal(Guid investigationId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationId", investigationId);
            await modalService.Show<InvestigationBarrierHelpModal>(parameters).DialogResult;
        }

        public async Task ShowInvestigationBarriersModal(Guid investigationId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationId", investigationId);
            await modalService.Show<InvestigationBarriersModal>(parameters).DialogResult;
        }

        /// <summary>
        /// Like ShowCometFactorEventModal, this returns the dialog's bool payload rather than the
        /// cancel flag.
        /// </summary>
        public async Task<bool> ShowInvestigationChangeDescriptionModal(Guid investigationId, Guid investigationChangeId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationId", investigationId);
            parameters.Add("InvestigationChangeId", investigationChangeId);

            var result = await modalService.Show<InvestigationChangeDescriptionModal>(parameters).DialogResult;
            return result.GetResult<bool>();
        }

        public async Task ShowInvestigationChangesModal(Guid investigationId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationId", investigationId);
            await modalService.Show<InvestigationChangesModal>(parameters).DialogResult;
        }

        /// <summary>
        /// DefaultMessage is added even when it is null, so the key is always present. This differs
        /// from the ButtonText and Disabled keys, which are added only when a value is given.
        /// </summary>
        public async Task ShowChecklistModal(List<string> checkList, string? defaultMessage = null)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("CheckList", checkList);
            parameters.Add("DefaultMessage", defaultMessage);
            await modalService.Show<ChecklistModal>(parameters).DialogResult;
        }

        public async Task ShowInvestigationTasksModal(Guid investigationId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationId", investigationId);
            await modalService.Show<InvestigationTasksModal>(parameters).DialogResult;
        }

        public async Task ShowInvestigationTeamsConfirmationModal(Guid investigationId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationId", investigationId);
            await modalService.Show<InvestigationTeamConfirmChangesModal>(parameters).DialogResult;
        }

        public async Task ShowInvestigationTeamsModal(Guid investigationId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationId", investigationId);
            await modalService.Show<InvestigationTeamModal>(parameters).DialogResult;
        }

        public async Task ShowInvestigationTimeLogModal(Guid investigationId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationId", investigationId);
            // The dialog type is written fully qualified because its namespace is not among the
            // using directives.
            await modalService.Show<Comet.Reliability.InvestigationTimeLogModal.InvestigationTimeLogModal>(parameters).DialogResult;
        }

        /// <summary>
        /// The collection initializer calls Add for each pair, exactly like the explicit Add calls
        /// elsewhere. ParentLocationId may be null and is sent as null. True means the dialog was
        /// not cancelled.
        /// </summary>
        public async Task<bool> ShowLocationModal(Guid locationId, Guid? parentLocationId)
        {
            ModalDialogParameters parameters = new()
            {
                { "LocationId", locationId },
                { "ParentLocationId", parentLocationId }
            };
            var result = await modalService.Show<LocationModal>(parameters).DialogResult;
            return !result.Cancelled;
        }

        /// <summary>
        /// Two values come from one close: whether the dialog was confirmed, and the Guid? payload
        /// read with GetResult. The payload is read even after a cancel, so callers check
        /// resultIndicator before using parentLocationId.
        /// </summary>
        public async Task<(bool resultIndicator, Guid? parentLocationId)> ShowLocationParentModal(List<LocationModel> locations, Guid? parentLocationId)
        {
            ModalDialogParameters parameters = new()
            {
                { "ParentLocationId", parentLocationId },
                { "Locations", locations }
            };
            var result = await modalService.Show<LocationParentModal>(parameters).DialogResult;
            return (!result.Cancelled, result.GetResult<Guid?>());
        }

        /// <summary>
        /// CreateNew is true and no InvestigationId is sent, so the shared InvestigationModal opens
        /// for a new record. Compare ShowEditInvestigationModal, which sends CreateNew false.
        /// </summary>
        public async Task ShowNewInvestigationModal(bool fromAudit = false)
        {
            ModalDialogParameters parameters = new();
            parameters.Add("FromAudit", fromAudit);
            parameters.Add("CreateNew", true);
            await modalService.Show<InvestigationModal>(parameters).DialogResult;
        }

        /// <summary>
        /// This third InvestigationModal entry point also sets CreateNew to true, and adds the
        /// investigation format and the case id. It returns true when the dialog is not cancelled.
        /// </summary>
        public async Task<bool> ShowInvestigationFromCaseModal(string investigationFormat, Guid caseId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("CreateNew", true);
            parameters.Add("InvestigationFormat", investigationFormat);
            parameters.Add("CaseId", caseId);

            var result = await modalService.Show<InvestigationModal>(parameters).DialogResult;
            return !result.Cancelled;
        }


        /// <summary>
        /// Min and Max are sent even when they are null, so the dialog always receives both keys.
        /// The int payload is returned.
        /// </summary>
        public async Task<int> ShowNumberInputModal(string title, int item, string placeholderText, int? min = null, int? max = null)
        {
            ModalDialogParameters parameters = new();
            parameters.Add("Title", title);
            parameters.Add("Item", item);
            parameters.Add("PlaceholderText", placeholderText);
            parameters.Add("Min", min);
            parameters.Add("Max", max);
            var result = await modalService.Show<InputNumberModal>(parameters).DialogResult;
            return result.GetResult<int>();
        }

        /// <summary>
        /// Has the same shape as ShowNumberInputModal but for text and without bounds. The string
        /// payload is returned.
        /// </summary>
        public async Task<string> ShowTextInputModalAsync(string title, string item, string placeholderText)
        {
            ModalDialogParameters parameters = new();
            parameters.Add("Title", title);
            parameters.Add("Item", item);
            parameters.Add("PlaceholderText", placeholderText);
            var result = await modalService.Show<InputTextModal>(parameters).DialogResult;
            return result.GetResult<string>();
        }

        /// <summary>
        /// The current selection goes in as SelectedLocationIds, and the chosen ids come back as a
        /// Guid array read with GetResult. AllowMultiSelect is passed through unchanged.
        /// </summary>
        public async Task<Guid[]> ShowLocationTreeModal(List<LocationTreeModel> locations, Guid[] selectedLocationIds, bool allowMultiSelect)
        {
            ModalDialogParameters parameters = new()
            {
                { "Locations", locations },
                { "SelectedLocationIds", selectedLocationIds },
                { "AllowMultiSelect", allowMultiSelect }
            };
            var result = await modalService.Show<LocationTreeModal>(parameters).DialogResult;
            return result.GetResult<Guid[]>();
        }

        /// <summary>
        /// An empty parameter set is passed here. Elsewhere in this class, dialogs that need no
        /// input are shown with either an empty set or no set at all.
        /// </summary>
        public async Task ShowAddInvestigationUserRoleModal()
        {
            ModalDialogParameters parameters = new();
            await modalService.Show<AddInvestigationUserRoleModal>(parameters).DialogResult;
        }

        /// <summary>
        /// Only the role assignment id is sent. The dialog's outcome is not returned.
        /// </summary>
        public async Task ShowEditInvestigationUserRoleModal(Guid investigationUserRoleId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("InvestigationUserRoleId", investigationUserRoleId);
            await modalService.Show<EditInvestigationUserRoleModal>(parameters).DialogResult;
        }

        public async Task ShowScoringSetModalAsync(Guid scoringSetId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("ScoringSetId", scoringSetId);
            await modalService.Show<ScoringSetModal>(parameters).DialogResult;
        }

        public async Task ShowGlossaryTermModal(Guid glossaryTermId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("GlossaryTermId", glossaryTermId);
            await modalService.Show<GlossaryTermModal>(parameters).DialogResult;
        }

        public async Task ShowTagsModal(Guid tagId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("TagId", tagId);
            await modalService.Show<TagModal>(parameters).DialogResult;
        }

        public async Task ShowHazardsModal(Guid hazardId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("HazardId", hazardId);
            await modalService.Show<HazardsModal>(parameters).DialogResult;
        }

        public async Task ShowUserModal(Guid userId)
        {
            ModalDialogParameters parameters = new()
            {
                { "UserId", userId }
            };
            await modalService.Show<UserModal>(parameters).DialogResult;
        }

        public async Task ShowDocumentModal(Guid documentId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters()
            {
                { "DocumentId", documentId }
            };
            await modalService.Show<DocumentModal>(parameters).DialogResult;
        }

        public async Task ShowBasicActionModal()
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            await modalService.Show<BasicActionModal>(parameters).DialogResult;
        }

        public async Task ShowResetPasswordModal()
        {
            ModalDialogParameters parameters = new();
            await modalService.Show<ResetPasswordModal>(parameters).DialogResult;
        }

        public async Task ShowGroupsModal(Guid groupId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("GroupId", groupId);
            await modalService.Show<GroupsModal>(parameters).DialogResult;
        }

        /// <summary>
        /// Uses the same null-to-new pattern as ShowBarrierModal, here with CategoryModel, so the
        /// dialog never receives null.
        /// </summary>
        public async Task ShowCategoriesModal(CategoryModel? category = null)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("Category", category ?? new CategoryModel());
            await modalService.Show<CategoriesModal>(parameters).DialogResult;
        }

        /// <summary>
        /// Only the mode is sent; no role id goes with it.
        /// </summary>
        public async Task ShowRoleModal(RoleModalMode mode)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("Mode", mode);
            await modalService.Show<RoleModal>(parameters).DialogResult;
        }

        public async Task ShowVersionReleaseNoteModal(ReleaseNoteModel releaseNote)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("ReleaseNote", releaseNote);
            await modalService.Show<VersionReleaseNoteModal>(parameters).DialogResult;
        }

        /// <summary>
        /// No input is sent, and the raw result is returned for the caller to inspect.
        /// </summary>
        public async Task<ModalDialogResult> ShowCaseModal()
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            return await modalService.Show<CaseModal>(parameters).DialogResult;
        }
        /// <summary>
        /// The score location is sent under the key SelectedScoreLocation, not under the argument's
        /// name. The raw result is returned.
        /// </summary>
        public async Task<ModalDialogResult> ShowCaseRiskRatingModal(RiskMatrixCaseSnapshotModel riskMatrixCaseSnapshot, RiskMatrixScoreLocationModel caseScoreLocation)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("RiskMatrixCaseSnapshot", riskMatrixCaseSnapshot);
            parameters.Add("SelectedScoreLocation", caseScoreLocation);
            return await modalService.Show<CaseRiskRatingModal>(parameters).DialogResult;
        }

        public async Task ShowCaseAuditLogModal(Guid caseId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("CaseId", caseId);
            await modalService.Show<CaseAuditLogDialog>(parameters).DialogResult;
        }

        public async Task ShowCreateCaseActionModal(Guid caseId)
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("CaseId", caseId);
            await modalService.Show<CreateCaseActionDialog>(parameters).DialogResult;
        }

        public async Task ShowSystemSettingsAuditLogModal()
        {
            await modalService.Show<SystemSettingsAuditLogDialog>().DialogResult;
        }

        /// <summary>
        /// The type argument TModel closes SendForReviewDialog&lt;TModel&gt;, so each model type
        /// opens its own constructed dialog type. All seven arguments are passed through unchanged,
        /// including a null reviewId. Both inspectionType and incidentType are always sent,
        /// whichever of them applies.
        /// </summary>
        public async Task<ModalDialogResult> ShowRequestReviewModal<TModel>(bool IsApproval, Guid entityId, PermissionSet approvalPermission, PermissionSet reviewPermission, Guid? reviewId, string inspectionType, string incidentType)
           where TModel : class
        {
            ModalDialogParameters parameters = new ModalDialogParameters();
            parameters.Add("IsApproval", IsApproval);
            parameters.Add("EntityId", entityId);
            parameters.Add("ApprovalPermission", approvalPermission);
            parameters.Add("ReviewPermission", reviewPermission);
            parameters.Add("ReviewId", reviewId);
            parameters.Add("InspectionType", inspectionType);
            parameters.Add("IncidentType", incidentType);

            return await modalService.Show<SendForReviewDialog<TModel>>(parameters).DialogResult;
        }

        /// <summary>
        /// No parameters are sent. The method only waits for the audit log dialog to close.
        /// </summary>
        public async Task ShowHoursWorkedAuditLogModal()
        {
            await modalService.Show<HoursWorkedAuditLogDialog>().DialogResult;
        }
    }
} 
