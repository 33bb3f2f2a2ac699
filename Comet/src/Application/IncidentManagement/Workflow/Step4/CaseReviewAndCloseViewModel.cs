/*
 * Drives the step 4 review-and-close screen of a case. InitAsync loads the case through the case
 * state service and subscribes to its case and classification streams. It then fetches the risk
 * matrix snapshot and the case approval setting, and asks the state service to load
 * classifications. Each classification push rebuilds the highest rating, the other ratings, the
 * guidance text and the combined score location list from the last pushed case. Button flags are
 * computed properties over the current case, the approval setting and two permission flags read
 * once at construction. Close and send-for-investigation validate through an EditContext that is
 * recreated on each case push, so they need a case to have arrived first.
 */
using Comet.Common;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Model;
using Comet.Model.Models;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.Models.Case;
using Comet.Model.Models.CaseCategoryClassification;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.IncidentManagement.Workflow.Step4
{
    public class CaseReviewAndCloseViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Holds both stream subscriptions made in InitAsync so that Dispose releases them
        /// together.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private readonly ICaseStateUiService caseStateUiService;
        private readonly IIncidentManagementModalUiService incidentManagementModalUiService;
        private readonly IPdfSettingsUiService pdfSettingsUiService;
        private readonly INavigationUiService navigationUiService;
        private readonly ICaseRestService caseRestService;
        private readonly IToastUiService toastUiService;
        private List<CaseCategoryClassificationModel> otherRiskRatings = new();
        private CaseCategoryClassificationModel highestRiskRating;
        private CaseModel caseModel;
        private RiskMatrixCaseSnapshotModel caseSnapshot;
        private List<CaseCategoryClassificationModel> caseCategoryClassifications;
        private bool isInitialized;
        private List<RiskMatrixScoreLocationModel> selectedScoresLocations = new();
        private EditContext editContext;
        private readonly bool hasImWritePermission;
        private readonly bool hasImAdminPermission;
        private string guidanceText;
        private bool approvalSetting;

        public CaseReviewAndCloseViewModel(ICaseStateUiService caseStateUiService,
                                           IIncidentManagementModalUiService incidentManagementModalUiService,
                                           IPdfSettingsUiService pdfSettingsUiService,
                                           INavigationUiService navigationUiService,
                                           ICaseRestService caseRestService,
                                           IToastUiService toastUiService,
                                           ClaimsUtility claimsUtility)
        {
            this.caseStateUiService = caseStateUiService;
            this.incidentManagementModalUiService = incidentManagementModalUiService;
            this.pdfSettingsUiService = pdfSettingsUiService;
            this.navigationUiService = navigationUiService;
            this.caseRestService = caseRestService;
            this.toastUiService = toastUiService;

            // Gives the computed properties and FilterRiskRatings a non-null case to read before
            // the first case push arrives; such a placeholder yields a null HighestRiskRating in
            // FilterRiskRatings if its RiskMatrixScoreLocation is null.
            caseModel = new CaseModel();
            // Permissions are read once here, so a claims change during the view model's life does
            // not change IsEdit or ShowReopenCaseButton.
            hasImWritePermission = claimsUtility.HasPermissions(IncidentManagementPermissions.IncidentManagementGlobalWrite);
            hasImAdminPermission = claimsUtility.HasPermissions(IncidentManagementPermissions.IncidentManagementGlobalAdmin);
            GuidanceText = "No guidance text available";
        }

        public CaseModel CaseModel
        {
            get => caseModel;
            set => SetValue(ref caseModel, value);
        }

        public RiskMatrixCaseSnapshotModel CaseSnapshot
        {
            get => caseSnapshot;
            set => SetValue(ref caseSnapshot, value);
        }

        public List<CaseCategoryClassificationModel> CaseCategoryClassifications
        {
            get => caseCategoryClassifications;
            set => SetValue(ref caseCategoryClassifications, value);
        }

        public List<RiskMatrixScoreLocationModel> SelectedScoresLocations
        {
            get => selectedScoresLocations;
            set => SetValue(ref selectedScoresLocations, value);
        }

        public CaseCategoryClassificationModel HighestRiskRating
        {
            get => highestRiskRating;
            set => SetValue(ref highestRiskRating, value);
        }

        public List<CaseCategoryClassificationModel> OtherRiskRatings
        {
            get => otherRiskRatings;
            set => SetValue(ref otherRiskRatings, value);
        }


        /// <summary>
        /// Editing needs the write permission and a case that is neither closed, escalated, deleted
        /// nor archived; any one of these turns it off.
        /// </summary>
        public bool IsEdit => CaseModel.Status != CaseStatusEnum.Status.Closed &&
                              CaseModel.Status != CaseStatusEnum.Status.Escalated &&
                              !CaseModel.IsDeleted &&
                              !CaseModel.IsArchived &&
                              hasImWritePermission;

        public bool IsInitialized
        {
            get => isInitialized;
            set => SetValue(ref isInitialized, value);
        }

        public bool EnableSendForInvestigationButton => CaseModel.RiskMatrixScoreLocation != null;

        /// <summary>
        /// Enabled when the score's minimum required action is exactly "CloseCase", or when
        /// approval is off for this case and a non-empty investigation id is set. For example, with
        /// approval on and an investigation linked but any other required action, the button stays
        /// disabled.
        /// </summary>
        public bool EnableCloseCaseButton => CaseModel.RiskMatrixScoreLocation?.RiskMatrixScore?.MinimumRequiredAction == "CloseCase" ||
                                            (!CaseModel.ApprovalEnabled(approvalSetting) &&
                                             caseModel.InvestigationId != null && 
                                             caseModel.InvestigationId != Guid.Empty);
        /// <summary>
        /// Only the presence of a score location decides the text, so a case with a rating always
        /// gets the investigation hint, even when the close button is enabled.
        /// </summary>
        public string CloseCaseButtonTooltipText => CaseModel.RiskMatrixScoreLocation != null
            ? "COMET Investigation creation required"
            : "Please select a Risk Rating on the Case Classification page";
        /// <summary>
        /// Closing from this step is offered only when approval is off for the case; the
        /// approval-enabled path is handled elsewhere.
        /// </summary>
        public bool ShowCloseCaseButton => CaseModel.Status != CaseStatusEnum.Status.Closed &&
                                           !CaseModel.ApprovalEnabled(approvalSetting);

        public bool ShowReopenCaseButton => !CaseModel.ApprovalEnabled(approvalSetting) &&
                                           CaseModel.Status == CaseStatusEnum.Status.Closed &&
                                           hasImAdminPermission;


        public string GuidanceText
        {
            get => guidanceText;
            set => SetValue(ref guidanceText, value);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        /// <summary>
        /// The order matters: the approval setting is read after the subscriptions exist, so flags
        /// computed before that point see approvalSetting as false.
        /// </summary>
        public async Task InitAsync(Guid caseId)
        {
            await caseStateUiService.InitAsync(caseId);

            subscriptionSink.Add(caseStateUiService.CurrentCaseCategoryClassifications.Subscribe(OnNextCategoryClassifications));

            subscriptionSink.Add(caseStateUiService.CurrentCase.Subscribe(OnNextCase));

            // The snapshot is assigned before classifications are loaded. Any classification push
            // handled while CaseSnapshot is still null yields a HighestRiskRating whose category
            // is Guid.Empty.
            CaseSnapshot = await caseRestService.GetRiskMatrixCaseSnapshot(caseId);

            var approvalSettings = await pdfSettingsUiService.GetValues();
            approvalSetting = approvalSettings.CaseApproval;

            await caseStateUiService.LoadCaseCategoryClassifications(caseId);

            // IsInitialized tracks only whether a snapshot came back; a null snapshot leaves the
            // view uninitialized even though the subscriptions stay active.
            IsInitialized = CaseSnapshot != null;
        }

        private void OnNextCase(CaseModel incomingCurrentCase)
        {
            CaseModel = incomingCurrentCase;

            // A fresh EditContext is bound to each pushed case so that Validate in CloseCase and
            // ShowSendForInvestigationModal checks the current model rather than an earlier one.
            editContext = new EditContext(CaseModel);
        }

        private void OnNextCategoryClassifications(List<CaseCategoryClassificationModel> classifications)
        {
            CaseCategoryClassifications = classifications;

            // Only classification pushes refresh the ratings; a case push alone leaves
            // HighestRiskRating and SelectedScoresLocations as they were.
            FilterRiskRatings();
        }

        /// <summary>
        /// Builds the ratings from the case's own score location plus every classification that has
        /// one. For example, with classifications A (scored) and B (unscored) and a scored case,
        /// OtherRiskRatings is [A] and SelectedScoresLocations is [A's location, case location],
        /// with the highest added last.
        /// </summary>
        private void FilterRiskRatings()
        {
            if (caseModel.RiskMatrixScoreLocation is not null)
            {
                // The category is taken from the first snapshot impact whose severity matches the
                // case's score severity; no snapshot or no match gives Guid.Empty.
                var highestRiskRatingCategoryId = CaseSnapshot?.RiskMatrixImpacts.Find(x => x.RiskMatrixSeverityId == caseModel.RiskMatrixScoreLocation.RiskMatrixSeverityId)?.RiskMatrixCategoryId;
                HighestRiskRating = new CaseCategoryClassificationModel()
                {
                    RiskMatrixCategoryId = highestRiskRatingCategoryId.HasValue ? highestRiskRatingCategoryId.Value : Guid.Empty,
                    RiskMatrixScoreLocation = caseModel.RiskMatrixScoreLocation
                };
            }
            else
            {
                HighestRiskRating = null;
            }

            OtherRiskRatings = CaseCategoryClassifications.Where(x => x.RiskMatrixScoreLocation != null).ToList();

            var allScoreLocations = OtherRiskRatings.Select(x => x.RiskMatrixScoreLocation).ToList();

            if (HighestRiskRating != null)
            {
                allScoreLocations.Add(HighestRiskRating.RiskMatrixScoreLocation);

                // Guidance is replaced only when a highest rating exists; when it becomes null,
                // the previous text stays shown.
                GuidanceText = string.IsNullOrEmpty(HighestRiskRating.RiskMatrixScoreLocation?.RiskMatrixScore?.GuidanceText) ? "No guidance text available" : HighestRiskRating.RiskMatrixScoreLocation?.RiskMatrixScore?.GuidanceText;
            }


            SelectedScoresLocations = allScoreLocations.ToList();
        }

        /// <summary>
        /// Returns a saver bound to one field name. caseModel is read when the saver runs, not when
        /// SaveField is called, so saves go to the most recently pushed case id.
        /// </summary>
        public Func<string, Task<bool>> SaveField(string fieldName)
        {
            return new Func<string, Task<bool>>(fieldValue =>
            {
                var autosaveModel = new AutoSaveFieldModel
                {
                    FieldName = fieldName,
                    FieldValue = fieldValue
                };

                var result = caseStateUiService.UpdateCaseByFieldAsync(caseModel.CaseId, autosaveModel);

                return result;
            });
        }

        public async Task ShowSendForInvestigationModal()
        {
            // Closing remarks are checked before form validation, so a missing remark shows only
            // the toast and never the validation messages.
            if (string.IsNullOrWhiteSpace(CaseModel.ClosingRemarks))
            {
                toastUiService.ShowWarning(" ", "Please ensure you have provided closing remarks.");
                return;
            }
            if (!editContext.Validate())
            {
                return; //block modal if not valid
            }

            // RiskMatrixScoreLocation is dereferenced without a null check;
            // EnableSendForInvestigationButton enables the button only when it is set. A missing
            // score passes a null required action to the modal.
            await incidentManagementModalUiService.ShowSendForInvestigationModal(CaseModel.CaseId, CaseModel.RiskMatrixScoreLocation.RiskMatrixScore?.MinimumRequiredAction);
        }

        public void NavigateToInvestigation()
        {
            // Without an investigation id there is nowhere to go, so the call does nothing.
            if (!CaseModel.InvestigationId.HasValue)
            {
                return;
            }
            // Only the exact format "COM" opens the SID grid; any other value, including null,
            // goes to Discovery Lite.
            if (CaseModel.InvestigationFormat == "COM")
            {
                navigationUiService.NavigateToSidGrid(CaseModel.InvestigationId.Value, false, true);
            }
            else
            {
                navigationUiService.NavigateToDiscoveryLite(CaseModel.InvestigationId.Value, false, true);
            }
        }

        public async Task CloseCase()
        {
            if (!editContext.Validate())
            {
                return; //block close if not valid
            }

            // The whole current model is handed to the state service, which performs the close.
            await caseStateUiService.CloseCase(CaseModel);
        }

        /// <summary>
        /// Reopening skips form validation and passes the current model as it stands.
        /// </summary>
        public async Task ReopenCase()
        {
            await caseStateUiService.ReopenCase(CaseModel);
        }
    }
}
