using Comet.Common.Enums;
using Comet.Model.Models.Case;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Model.Models.CaseCategoryClassification;
using Comet.Model.Models.CaseClosingRemark;
using Comet.Model.Models.QuestionSet;
using Comet.Model.RamAdminAuditLog;
using Comet.Model.RiskMatrix;
using Json.Patch;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.RiskMatrixScoreLocation;

namespace Comet.Services;

/// <summary>
/// Provides state management for cases, handling both server interactions and UI state updates.
/// </summary>
public class CaseStateUiService : ICaseStateUiService
{
    private readonly ICaseRestService caseRestService;
    private readonly ICaseCategoryClassificationRestService caseCategoryClassificationRestService;
    private readonly IRiskMatrixRestService riskMatrixRestService;
    private readonly IToastUiService toastUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IPdfSettingsUiService pdfSettingsUiService;

    private Guid currentCaseId = default!;
    private CaseModel? currentCase;
    private DateTimeOffset snapshotCreated;

    private readonly ReplaySubject<CaseModel> currentCaseSubject = new(1);
    private readonly ReplaySubject<AdditionalDetailsCaseSnapshotModel?> currentCaseAdditionalDetailsSnapshot = new(1);
    private readonly ReplaySubject<List<CaseCategoryClassificationModel>> currentCaseCategoryClassificationsSubject = new(1);

    /// <summary>
    /// Initializes a new instance of the <see cref="CaseStateUiService"/> class.
    /// </summary>
    /// <param name="caseRestService">Service for case-related API interactions.</param>
    /// <param name="caseCategoryClassificationRestService">Service for case category classification API interactions.</param>
    /// <param name="riskMatrixRestService">Service for risk matrix API interactions.</param>
    /// <param name="toastUiService">Service for displaying toast notifications.</param>
    /// <param name="cometModalUiService">Service for displaying modal dialogs.</param>
    public CaseStateUiService(
        ICaseRestService caseRestService,
        ICaseCategoryClassificationRestService caseCategoryClassificationRestService,
        IRiskMatrixRestService riskMatrixRestService,
        IToastUiService toastUiService,
        ICometModalUiService cometModalUiService,
        IPdfSettingsUiService pdfSettingsUiService)
    {
        this.caseRestService = caseRestService;
        this.caseCategoryClassificationRestService = caseCategoryClassificationRestService;
        this.riskMatrixRestService = riskMatrixRestService;
        this.toastUiService = toastUiService;
        this.cometModalUiService = cometModalUiService;
        this.pdfSettingsUiService = pdfSettingsUiService;
    }

    /// <summary>
    /// Observable stream of the currently loaded case.
    /// </summary>
    public IObservable<CaseModel> CurrentCase => currentCaseSubject.AsObservable();

    /// <summary>
    /// Observable stream of the additional details for the current case.
    /// </summary>
    public IObservable<AdditionalDetailsCaseSnapshotModel> CurrentCaseAdditionalDetailsSnapshot => currentCaseAdditionalDetailsSnapshot.AsObservable();

    /// <summary>
    /// Observable stream of case category classifications for the current case.
    /// </summary>
    public IObservable<List<CaseCategoryClassificationModel>> CurrentCaseCategoryClassifications => currentCaseCategoryClassificationsSubject.AsObservable();

    /// <summary>
    /// Initializes the service with a case ID.
    /// </summary>
    /// <param name="caseId">The unique identifier for the case to initialize.</param>
    /// <returns>A task representing the asynchronous initialization operation.</returns>
    public async Task InitAsync(Guid caseId)
    {
        // A default id never starts a load, and currentCaseId keeps its previous value.
        if (caseId == default)
        {
            return;
        }

        // This must be computed before currentCaseId is overwritten, or a switch to another case
        // would look like the same case and skip the reload.
        var initDifferentCase = currentCaseId != caseId;
        currentCaseId = caseId;

        // Calling this again with the same id after a case is loaded does nothing. Use
        // LoadCurrentCase to force a refresh.
        if (currentCase is null || initDifferentCase)
        {
            await LoadCurrentCase(caseId);
            await LoadCaseAdditionalDetails(caseId);
        }
    }

    /// <summary>
    /// Sets the current case and assigns checklist requirements for approval or review.
    /// </summary>
    /// <param name="incomingCase">The case model to set as the current case.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task SetCurrentCase(CaseModel incomingCase)
    {
        currentCase = incomingCase;

        // The snapshot is fetched for every case set, even one with no score location, because
        // snapshotCreated is always refreshed from it.
        var snapshot = await caseRestService.GetRiskMatrixCaseSnapshot(currentCase.CaseId);
        snapshotCreated = snapshot.Created;

        if (currentCase.RiskMatrixScoreLocation is not null)
        {
            // The score is replaced with the matching entry from the snapshot. If no entry has the
            // same RiskMatrixScoreId, it becomes null.
            currentCase.RiskMatrixScoreLocation.RiskMatrixScore = snapshot.RiskMatrixScores.FirstOrDefault(x =>
                x.RiskMatrixScoreId == currentCase.RiskMatrixScoreLocation.RiskMatrixScoreId);
        }

        var isApproval = (await pdfSettingsUiService.GetValues()).CaseApproval;
        // Checklist text follows the approval setting from the PDF settings. showModal is false so
        // that loading a case never opens a dialog.
        currentCase.Checklist = await CheckRequirements(currentCase, isApproval, showModal: false);

        // The case is published only after its score and checklist are set, so subscribers never
        // see it half filled.
        currentCaseSubject.OnNext(currentCase);
    }

    /// <summary>
    /// Loads the current case by ID and sets it as the active case.
    /// </summary>
    /// <param name="caseId">The unique identifier for the case to load.</param>
    /// <returns>A task representing the asynchronous load operation.</returns>
    public async Task LoadCurrentCase(Guid caseId)
    {
        var result = await caseRestService.GetCaseById(caseId);

        // A null result leaves the previous case in place and publishes nothing.
        if(result is not null)
        {
            await SetCurrentCase(result);
        }
    }

    /// <summary>
    /// Loads the additional details for a case by its identifier.
    /// </summary>
    /// <param name="caseId">The unique identifier for the case.</param>
    /// <returns>A task representing the asynchronous load operation.</returns>
    public async Task LoadCaseAdditionalDetails(Guid caseId)
    {
        var additionalDetails = await caseRestService.GetCaseAdditionalDetailsSnapshot(caseId);

        currentCaseAdditionalDetailsSnapshot.OnNext(additionalDetails);
    }

    /// <summary>
    /// Creates a new case and returns the created case model.
    /// </summary>
    /// <param name="caseModel">The model containing case creation information.</param>
    /// <returns>A task representing the asynchronous creation operation, containing the created case model.</returns>
    public async Task<CaseModel?> CreateCaseAsync(CreateCaseModel caseModel)
    {
        return await caseRestService.CreateCase(caseModel);
    }

    /// <summary>
    /// Updates the current case and reloads the current case state.
    /// </summary>
    /// <param name="caseModel">The model containing updated case information.</param>
    /// <returns>A task representing the asynchronous update operation, containing the updated case model.</returns>
    public async Task<CaseModel?> UpdateCaseAsync(CaseModel caseModel, JsonPatch? additionalDetailsPatch = null)
    {
        var caseUpdate = MapToUpdateModel(caseModel, additionalDetailsPatch);
        var result = await caseRestService.PutAsync(caseModel.CaseId, caseUpdate);

        // Both the case and its additional details are reloaded, because the update can carry a
        // patch for the additional details.
        await LoadCurrentCase(caseModel.CaseId);
        await LoadCaseAdditionalDetails(caseModel.CaseId);

        return result;
    }

    /// <summary>
    /// Reopens a case by updating its status and providing a success message.
    /// </summary>
    /// <param name="caseModel">The model containing updated case information.</param>
    /// <returns>A task representing the asynchronous reopen operation.</returns>
    public async Task ReopenCase(CaseModel caseModel)
    {        

        // A case whose investigation is closed returns to ApprovedInProgress. Any other case,
        // including one with no investigation, goes back to ManagerReview.
        if(caseModel.Investigation is not null && caseModel.Investigation.IsClosed)
        {
            caseModel.Status = CaseStatusEnum.Status.ApprovedInProgress;
        }
        else
        {
            caseModel.Status = CaseStatusEnum.Status.ManagerReview;
        }

        await UpdateCaseAsync(caseModel);
        toastUiService.ShowSuccess("Case Reopened", "The case has been reopened successfully.");
    }

    /// <summary>
    /// Closes a case by updating its status and providing a success message.
    /// </summary>
    /// <param name="caseModel">The model containing updated case information.</param>
    /// <returns>A task representing the asynchronous close operation.</returns>
    public async Task CloseCase(CaseModel caseModel)
    {
        // The checklist is checked with the review wording, and the modal shows any missing items.
        // The status changes only when nothing is missing; otherwise the case is left unchanged
        // and no toast is shown.
        var checklist = await CheckRequirements(caseModel, isApproval: false);

        if (!checklist.Any())
        {
            caseModel.Status = CaseStatusEnum.Status.Closed;
            
            await UpdateCaseAsync(caseModel);
            toastUiService.ShowSuccess("Case Closed", "The case has been closed successfully.");
        }
    }

    /// <summary>
    /// Validates that the case has a risk rating and closing remarks before approval or review.
    /// Shows a modal with any validation errors.
    /// </summary>
    /// <param name="caseModel">The case model to check.</param>
    /// <param name="isApproval">Whether this is for approval (true) or review (false).</param>
    /// <param name="showModal">Whether to show a validation modal.</param>
    /// <returns>A task containing the checklist of validation errors.</returns>
    public async Task<List<string>> CheckRequirements(CaseModel caseModel, bool isApproval = true, bool showModal = true)
    {
        var checklist = new List<string>();

        if (caseModel.RiskMatrixScoreLocation is null)
        {
            checklist.Add("You need to classify the Case before sending it for " + (isApproval ? "approval" : "review") + ".");
        }
        else
        {
            // The action name is compared with ClosingRemarkSourceReason member names using
            // nameof, so renaming those enum members changes which actions match here.
            var action = caseModel.RiskMatrixScoreLocation.RiskMatrixScore?.MinimumRequiredAction;

            if (action != nameof(ClosingRemarkSourceReason.CloseCase))
            {
                // An empty Guid counts the same as having no linked investigation.
                if (caseModel.InvestigationId is null || caseModel.InvestigationId == Guid.Empty)
                {
                    // Actions other than CreateCometLite and CreateCometFull add nothing here,
                    // even without an investigation.
                    switch (action)
                    {
                        case nameof(ClosingRemarkSourceReason.CreateCometLite):
                            checklist.Add("The risk classification of this case requires an investigation.");
                            break;
                        case nameof(ClosingRemarkSourceReason.CreateCometFull):
                            checklist.Add("The risk classification of this case requires a full COMET investigation.");
                            break;
                    }
                }
                else
                {
                    // A full action with a linked investigation in format "C60" is flagged,
                    // because that investigation does not meet the required action.
                    if (action == nameof(ClosingRemarkSourceReason.CreateCometFull) && caseModel.InvestigationFormat == "C60")
                    {
                        checklist.Add("The case's minimum required action has changed and the currently linked investigation " +
                                      "is not satisfying the minimum required action. Please get in contact with the investigation's Team Lead.");
                    }
                }
            }
        }

        // Closing remarks are required in both modes; only the wording differs. Whitespace alone
        // counts as missing.
        if (string.IsNullOrWhiteSpace(caseModel.ClosingRemarks))
        {
            checklist.Add("Please provide closing remarks " + (isApproval ? 
            "on step 4 (Summary) before progressing the case to the next stage." : "before closing the case."));
        }

        // An empty checklist means the case passes. The modal is awaited before returning, so
        // callers continue only after it is dismissed.
        if (checklist.Any() && showModal)
        {
            await cometModalUiService.ShowChecklistModal(checklist);
        }

        return checklist;
    }

    /// <summary>
    /// Every field is copied, so the PUT sends the whole case and overwrites all of these fields on
    /// the server, not just the changed ones.
    /// </summary>
    private static CaseUpdateModel MapToUpdateModel(CaseModel caseModel, JsonPatch? additionalDetailsPatch) => new()
    {
        Name = caseModel.Name,
        CaseType = caseModel.CaseType,
        IncidentType = caseModel.IncidentType,
        AffectedPartyIds = caseModel.AffectedPartyIds,
        CategoryIds = caseModel.CategoryIds,
        TagIds = caseModel.TagIds,
        LocationId = caseModel.LocationId,
        EventDateTime = caseModel.EventDateTime,
        ActionTaken = caseModel.ActionTaken,
        WorkActivity = caseModel.WorkActivity,
        Description = caseModel.Description,
        CreatedOnDateTime = caseModel.CreatedOnDateTime,
        UpdatedOnDateTime = caseModel.UpdatedOnDateTime,
        Status = caseModel.Status,
        UserId = caseModel.UserId,
        ClosingRemarks = caseModel.ClosingRemarks,
        Private = caseModel.Private,
        Reportable = caseModel.Reportable,
        WorkRelated = caseModel.WorkRelated,
        InvestigationId = caseModel.InvestigationId,
        AdditionalDetailsPatch = additionalDetailsPatch
    };

    /// <summary>
    /// Updates the risk rating for a case and refreshes the current case data.
    /// </summary>
    /// <param name="caseId">The unique identifier for the case to update.</param>
    /// <param name="score">The risk matrix score location model containing the new risk rating information.</param>
    /// <returns>Task containing the updated case model, or null if the update operation failed.</returns>
    public async Task<CaseModel?> UpdateCaseRiskRating(Guid caseId, RiskMatrixScoreLocationModel score)
    {
        var result = await caseRestService.UpdateCaseRiskRating(caseId, score);
        await LoadCurrentCase(caseId);
        return result;
    }

    /// <summary>
    /// Toggles the deletion state of a case by its identifier.
    /// </summary>
    /// <param name="caseId">The unique identifier for the case.</param>
    /// <returns>A task representing the asynchronous toggle operation.</returns>
    public async Task ToggleDeleteCase(Guid caseId)
    {
        await caseRestService.ToggleDeleteCase(caseId);
    }

    /// <summary>
    /// Validates the risk matrix for Cases only when the approve stage is initiated.
    /// </summary>
    public async Task<bool> ValidateRiskMatrix()
    {
        return await riskMatrixRestService.Validate();
    }

    /// <summary>
    /// Loads the case category classifications for a given case.
    /// </summary>
    /// <param name="caseId">The unique identifier for the case.</param>
    public async Task LoadCaseCategoryClassifications(Guid caseId)
    {
        var classifications = await caseCategoryClassificationRestService.GetCaseCategoryClassifications(caseId);

        currentCaseCategoryClassificationsSubject.OnNext(classifications);
    }

    /// <summary>
    /// Updates the case category classification for a given case and category, then reloads the classifications.
    /// </summary>
    /// <param name="caseId">The unique identifier for the case.</param>
    /// <param name="classificationModel">The updated classification model.</param>
    public async Task UpdateCaseCategoryClassification(Guid caseId, CaseCategoryClassificationModel classificationModel)
    {
        await caseCategoryClassificationRestService.UpdateCaseCategoryClassification(caseId, classificationModel);
        await LoadCaseCategoryClassifications(caseId);
    }

    /// <summary>
    /// Clears the potential risk for a given case category classification and reloads the classifications.
    /// </summary>
    /// <param name="caseId">The unique identifier for the case.</param>
    /// <param name="classificationModel">The classification model to clear.</param>
    public async Task ClearCaseCategoryPotentialRisk(Guid caseId, CaseCategoryClassificationModel classificationModel)
    {
        await caseCategoryClassificationRestService.ClearCaseCategoryPotentialRisk(caseId, classificationModel);
        await LoadCaseCategoryClassifications(caseId);
    }

    /// <summary>
    ///  Load the case report by id. 
    /// </summary>
    /// <param name="caseId">The unique identifier for the case.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task<byte[]> LoadCaseReportById(Guid caseId)
    {
        return await caseRestService.GetCaseReportById(caseId);
    }
    
    /// <summary>
    /// Retrieves the latest RamAdminAuditLog associated with the case.
    /// </summary>
    /// <returns>Task containing the latest RamAdminAuditLogModel for the case.</returns>
    public async Task<RamAdminAuditLogModel?> GetLatestRamAuditLog()
    {
        return await caseRestService.GetLatestRamAuditLog();
    }

    /// <summary>
    /// Returns the Created time of the snapshot read during the last SetCurrentCase. Before any
    /// case is set, it is the default value.
    /// </summary>
    public DateTimeOffset GetSnapshotCreated()
    {
        return snapshotCreated;
    }

    /// <summary>
    /// Gets the current case from the service.
    /// </summary>
    /// <returns>Task containing the CaseModel for the current case ID.</returns>
    public async Task<CaseModel> GetCurrentCase()
    {
        // Always fetches from the server by the stored id; it does not return the cached
        // currentCase.
        return await caseRestService.GetCaseById(currentCaseId);
    }

    /// <summary>
    /// Set by GetRiskMatrixUpdateSnapshot; UpdateCaseRiskMatrixSnapshot sends whatever value was
    /// last stored here.
    /// </summary>
    private RiskMatrixCaseSnapshotModel? riskMatrixUpdateSnapshot;
    /// <summary>
    /// Retrieves the risk matrix case snapshot model for update.
    /// </summary>
    /// <returns>Task containing the RiskMatrixCaseSnapshotModel.</returns>
    public async Task<RiskMatrixCaseSnapshotModel> GetRiskMatrixUpdateSnapshot()
    {
        riskMatrixUpdateSnapshot = await caseRestService.GetRiskMatrixSnapshotModel();
        return riskMatrixUpdateSnapshot;
    }

    /// <summary>
    /// Updates the risk matrix snapshot for the current case.
    /// </summary>
    /// <returns>Task containing a boolean indicating whether the update was successful.</returns>
    public async Task<bool> UpdateCaseRiskMatrixSnapshot()
    {
        // Success is judged from the returned case before the reload, which replaces currentCase
        // with a fresh server copy.
        currentCase = await caseRestService.UpdateCaseRiskMatrixSnapshot(currentCaseId, riskMatrixUpdateSnapshot);
        var snapshotUpdated = currentCase is not null;
        await LoadCurrentCase(currentCaseId);
        // Classifications are reloaded as well, because a new snapshot can change them.
        await LoadCaseCategoryClassifications(currentCaseId);
        return snapshotUpdated;
    }

    /// <summary>
    /// Retrieves the current risk matrix configuration.
    /// </summary>
    /// <remarks>
    /// This method provides access to the active risk matrix settings that define
    /// the structure, likelihood levels, consequence levels, and scoring matrix
    /// used for risk assessment within the COMET system.
    /// </remarks>
    /// <returns>
    /// A <see cref="RiskMatrixModel"/> containing the complete risk matrix configuration
    /// including matrix dimensions and scoring values.
    /// </returns>
    public async Task<RiskMatrixModel> GetRiskMatrix()
    {
        return await riskMatrixRestService.Get();
    }


    /// <summary>
    /// Handles updates to the case model by applying the appropriate field-based update to the backend service.
    /// </summary>
    /// <param name="caseId">The unique identifier of the case being updated.</param>
    /// <param name="model">The auto-save field model containing the updated field information and value.</param>
    /// <returns>
    /// True if the update was successful, otherwise false.
    /// </returns>
    public async Task<bool> UpdateCaseByFieldAsync(Guid caseId, AutoSaveFieldModel model)
    {
        return await caseRestService.UpdateCaseByFieldAsync(caseId, model);
    }


}
