/*
 * Drives the step-two screen where a user classifies an incident case against each risk matrix
 * category and sets an overall case risk rating. InitAsync subscribes to the case state service's
 * current case and category classification streams. It then has that service load the case and its
 * classifications, fetches a risk matrix snapshot and selects the first category. The stream
 * callbacks refresh the edit flag, the case score location and the classification shown for the
 * selected category. The update methods each build a partial classification model and hand it to
 * the case state service, and Dispose ends the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Common.Permissions;
using Comet.DialogSystem;
using Comet.Model;
using Comet.Model.RiskMatrix;
using Comet.Model.Models.CaseCategoryClassification;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Utility;
using RiskMatrixImpact = Comet.Model.RiskMatrixImpact;
using RiskMatrixScoreLocation = Comet.Model.RiskMatrixScoreLocation;

namespace Comet.Application.IncidentManagement.Workflow.Step2;

public class CaseClassificationViewModel : ViewModelBase, IDisposable
{
    private readonly ICaseRestService caseRestService;
    private readonly ICaseStateUiService caseStateUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IToastUiService toastUiService;
    /// <summary>
    /// Holds the two subscriptions made in InitAsync, so Dispose can release both at once.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    private RiskMatrixCaseSnapshotModel caseSnapshot;
    private List<CaseCategoryClassificationModel> caseCategoryClassifications;
    private Guid selectedCategoryId;
    private Guid caseId;
    private RiskMatrixScoreLocation.RiskMatrixScoreLocationModel caseScoreLocation;
    private List<RiskMatrixImpact.RiskMatrixImpactModel> filteredImpacts = new();
    /// <summary>
    /// Starts at int.MaxValue until an actual severity is known, then holds the Order of the chosen
    /// impact.
    /// </summary>
    private int actualSeverityOrder = int.MaxValue;
    private bool isEdit;
    /// <summary>
    /// Read once in the constructor, so the permission is fixed for the lifetime of this view
    /// model.
    /// </summary>
    private bool hasImWritePermission;
    private bool isLoading;

    /// <summary>
    /// Starts as an empty model so CategoryClassification is not null before any classification
    /// data arrives.
    /// </summary>
    private CaseCategoryClassificationModel selectedCategoryClassification = new();

    public CaseClassificationViewModel(ICaseRestService caseRestService,
        ICaseStateUiService caseStateUiService,
        ICometModalUiService cometModalUiService, IToastUiService toastUiService,
        ClaimsUtility claimsUtility)
    {
        this.caseRestService = caseRestService;
        this.caseStateUiService = caseStateUiService;
        this.cometModalUiService = cometModalUiService;
        this.toastUiService = toastUiService;
        hasImWritePermission = claimsUtility.HasPermissions(IncidentManagementPermissions.Write);
    }

    public RiskMatrixCaseSnapshotModel CaseSnapshot
    {
        get => caseSnapshot;
        set => SetValue(ref caseSnapshot, value);
    }

    public RiskMatrixScoreLocation.RiskMatrixScoreLocationModel CaseScoreLocation
    {
        get => caseScoreLocation;
        set => SetValue(ref caseScoreLocation, value, false);
    }

    public CaseCategoryClassificationModel CategoryClassification
    {
        get => selectedCategoryClassification;
        set => SetValue(ref selectedCategoryClassification, value);
    }

    public List<CaseCategoryClassificationModel> CaseCategoryClassifications
    {
        get => caseCategoryClassifications;
        set => SetValue(ref caseCategoryClassifications, value);
    }

    public int ActualSeverityOrder
    {
        get => actualSeverityOrder;
        set => SetValue(ref actualSeverityOrder, value, false);
    }

    public bool IsEdit
    {
        get => isEdit;
        set => SetValue(ref isEdit, value, false);
    }

    public bool IsLoading
    {
        get => isLoading;
        set => SetValue(ref isLoading, value, false);
    }

    public Guid SelectedCategoryId
    {
        get => selectedCategoryId;
        set => SetValue(ref selectedCategoryId, value, false);
    }

    public List<RiskMatrixImpact.RiskMatrixImpactModel> FilteredImpacts
    {
        get => filteredImpacts;
        set => SetValue(ref filteredImpacts, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync(Guid caseId)
    {
        IsLoading = true;
        this.caseId = caseId;

        // The subscriptions are made before the service loads data, so values it publishes during
        // InitAsync and LoadCaseCategoryClassifications reach the callbacks.
        subscriptionSink.Add(caseStateUiService.CurrentCaseCategoryClassifications
            .Subscribe(OnNextCategoryClassifications));
        subscriptionSink.Add(caseStateUiService.CurrentCase.Subscribe(OnNextCase));

        await caseStateUiService.InitAsync(caseId);

        await caseStateUiService.LoadCaseCategoryClassifications(caseId);

        CaseSnapshot = await caseRestService.GetRiskMatrixCaseSnapshot(caseId);

        // First throws if the snapshot has no categories, in which case IsLoading is never reset
        // to false.
        SelectCategory(CaseSnapshot.RiskMatrixCategories.First().RiskMatrixCategoryId);

        IsLoading = false;
    }

    private void OnNextCategoryClassifications(List<CaseCategoryClassificationModel> classifications)
    {
        CaseCategoryClassifications = classifications;
        InitCategoryClassification();
    }

    private void OnNextCase(Model.Models.Case.CaseModel incomingCase)
    {
        // Editing is allowed only when all five conditions hold: the case is not completed, not
        // terminated, not deleted and not archived, and the user has write permission.
        IsEdit = incomingCase.Status != Common.Enums.CaseStatusEnum.Status.CaseCompleted
                              && incomingCase.Status != Common.Enums.CaseStatusEnum.Status.WorkflowTerminated
                              && !incomingCase.IsDeleted
                              && !incomingCase.IsArchived
                              && hasImWritePermission;
        CaseScoreLocation = incomingCase.RiskMatrixScoreLocation;
    }

    public void SelectCategory(Guid selectCategoryId)
    {
        SelectedCategoryId = selectCategoryId;
        // Only impacts of the chosen category are exposed, e.g. choosing category A leaves out
        // every impact that belongs to category B.
        FilteredImpacts = CaseSnapshot.RiskMatrixImpacts
            .Where(x => x.RiskMatrixCategoryId == selectCategoryId)
            .ToList();
        // Re-runs the lookup so the shown classification follows the newly selected category.
        InitCategoryClassification();
    }

    private void InitCategoryClassification()
    {
        // FirstOrDefault yields null when the case has no classification for this category yet,
        // and the next line swaps that for an empty model.
        CaseCategoryClassificationModel theCategory = caseCategoryClassifications
            .FirstOrDefault(x => x.RiskMatrixCategoryId == SelectedCategoryId);
        CategoryClassification = theCategory ?? new CaseCategoryClassificationModel();

        // ActualSeverityOrder only changes when an actual severity is set, so a category without
        // one leaves the previous order in place.
        if (CategoryClassification.ActualSeverityRiskMatrixImpactId != null)
            ActualSeverityOrder = CaseSnapshot.RiskMatrixImpacts
                .Find(x => x.RiskMatrixImpactId == CategoryClassification.ActualSeverityRiskMatrixImpactId).Order;
    }

    public async Task OpenCaseRiskRatingModal()
    {
        // Users who cannot edit get no modal and no message.
        if (!IsEdit)
            return;

        // A case-level rating needs at least one category that already has a score location;
        // otherwise the user gets a warning and nothing is saved.
        if (!caseCategoryClassifications.Any(x => x.RiskMatrixScoreLocation != null))
        {
            await cometModalUiService.MessageBox("Warning",
                "At least one case category needs to be risk rated in order to set the case risk rating");
            return;
        }

        // The modal receives the snapshot and the current case score location to start from.
        ModalDialogResult result = await cometModalUiService.ShowCaseRiskRatingModal(CaseSnapshot, CaseScoreLocation);

        // A cancelled dialog or empty data leaves the case rating untouched, and no toast is
        // shown.
        if (!result.Cancelled && result.Data != null)
        {
            // The "as" cast passes null if the dialog data is not a score location model.
            var updatedCase =
                await caseStateUiService.UpdateCaseRiskRating(caseId,
                    result.Data as RiskMatrixScoreLocation.RiskMatrixScoreLocationModel);

            // A null result from the service is reported to the user as failure.
            if (updatedCase != null)
                toastUiService.ShowSuccess("Success", "The Highest Risk Rating has been selected for this Case");
            else
                toastUiService.ShowError("Warning", "The risk rating could not have been set for this case");
        }
    }

    public async Task UpdateActualSeverity(RiskMatrixImpact.RiskMatrixImpactModel impact)
    {
        // Only the actual severity is set on this model; the other classification fields keep
        // their defaults.
        var updated = new CaseCategoryClassificationModel
        {
            CaseId = caseId,
            RiskMatrixCategoryId = SelectedCategoryId,
            ActualSeverityRiskMatrixImpactId = impact.RiskMatrixImpactId
        };

        // The Order of the chosen impact is looked up first so it can be compared with the
        // potential risk below.
        ActualSeverityOrder = CaseSnapshot.RiskMatrixImpacts
            .Find(x => x.RiskMatrixImpactId == impact.RiskMatrixImpactId).Order;
        if (CategoryClassification.PotentialRiskRiskMatrixImpactId != null)
        {
            int potentialRiskOrder = CaseSnapshot.RiskMatrixImpacts
                .Find(x => x.RiskMatrixImpactId == CategoryClassification.PotentialRiskRiskMatrixImpactId).Order;
            // Potential risk must not rank below actual severity. For example, actual order 3
            // against potential order 2 clears the potential risk, while equal orders keep it.
            if (actualSeverityOrder > potentialRiskOrder)
                await caseStateUiService.ClearCaseCategoryPotentialRisk(caseId, updated);
        }

        // Sent after any clearing, so the clear happens before the new actual severity is stored.
        await caseStateUiService.UpdateCaseCategoryClassification(caseId, updated);
    }

    public async Task UpdatePotentialRisk(RiskMatrixImpact.RiskMatrixImpactModel impact)
    {
        var updated = new CaseCategoryClassificationModel
        {
            CaseId = caseId,
            RiskMatrixCategoryId = SelectedCategoryId,
            PotentialRiskRiskMatrixImpactId = impact.RiskMatrixImpactId
        };

        // Only the potential risk impact is sent; actual severity and likelihood fields stay unset
        // in this model.
        await caseStateUiService.UpdateCaseCategoryClassification(caseId, updated);
    }

    public async Task UpdateLikelihood(RiskMatrixImpact.RiskMatrixImpactModel impact, Guid? selectedLikelihoodId)
    {
        // The snapshot is re-fetched first, so the score location lookup uses the current matrix.
        CaseSnapshot = await caseRestService.GetRiskMatrixCaseSnapshot(caseId);

        // The score location is the matrix cell where the chosen likelihood meets the impact's
        // severity. If no cell matches, Find returns null and a null location is sent.
        RiskMatrixScoreLocation.RiskMatrixScoreLocationModel riskLocation =
            CaseSnapshot.RiskMatrix.RiskMatrixScoreLocations
                .Find(x => x.RiskMatrixLikelihoodId == selectedLikelihoodId
                                                    && x.RiskMatrixSeverityId == impact.RiskMatrixSeverityId);

        // The potential risk impact, likelihood and resulting score location are saved together in
        // one update.
        var updated = new CaseCategoryClassificationModel
        {
            CaseId = caseId,
            RiskMatrixCategoryId = SelectedCategoryId,
            PotentialRiskRiskMatrixImpactId = impact.RiskMatrixImpactId,
            RiskMatrixLikelihoodId = selectedLikelihoodId,
            RiskMatrixScoreLocation = riskLocation
        };

        await caseStateUiService.UpdateCaseCategoryClassification(caseId, updated);
    }
}
