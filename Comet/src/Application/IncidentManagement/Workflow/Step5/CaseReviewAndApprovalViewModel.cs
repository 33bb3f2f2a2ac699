/*
 * Holds the state of the case approval step and derives all of it from the case-state service's
 * current-case stream. InitAsync reads the case-approval flag from the PDF settings, subscribes to
 * that stream and then asks the service to load the case. OnNextCurrentCase handles each case that
 * arrives and recomputes every flag from the case, that setting and the user's permissions. Reload
 * and reopen go through the same service, so their effects show up here only through the
 * subscription, which Dispose releases.
 */
using System.Reactive.Disposables;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Model.Models.Case;
using Comet.Model.Models.Review;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;

namespace Comet.Application.IncidentManagement.Workflow.Step5;

public class CaseReviewAndApprovalViewModel : ViewModelBase, IDisposable
{
    private readonly ICaseStateUiService caseStateUiService;
    private readonly IPdfSettingsUiService pdfSettingsUiService;
    private readonly INavigationUiService navigationUiService;
    /// <summary>
    /// Holds the case-stream subscription. Disposing it in Dispose stops further calls to
    /// OnNextCurrentCase.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    private bool isInitialized;
    private bool isEdit;
    private bool canReview;
    private bool approvalReadonly;
    private bool reopenButtonIsShown;
    private bool complete;

    /// <summary>
    /// Both permission flags are read once from the claims in the constructor, so a later
    /// permission change does not affect this instance.
    /// </summary>
    private readonly bool userHasWritePermission;
    private readonly bool userHasAdminPermission;
    /// <summary>
    /// Set from the PDF settings in InitAsync. OnNextCurrentCase reads it for the edit, show,
    /// read-only and reopen decisions.
    /// </summary>
    private bool useCaseApproval;
    private bool showApproval;
    private bool infoPanelVisible;
    private CaseModel caseModel;
    private Guid caseId;

    public bool IsInitialized
    {
        get => isInitialized;
        set => SetValue(ref isInitialized, value);
    }

    public CaseModel CaseModel

    {
        get => caseModel;
        set => SetValue(ref caseModel, value, true);
    }

    public bool CanReview
    {
        get => canReview;
        set => SetValue(ref canReview, value);
    }

    public bool ReopenButtonIsShown
    {
        get => reopenButtonIsShown;
        set => SetValue(ref reopenButtonIsShown, value);
    }

    public bool IsEdit
    {
        get => isEdit;
        set => SetValue(ref isEdit, value);
    }

    public bool Complete
    {
        get => complete;
        set => SetValue(ref complete, value);
    }

    public bool ShowApproval
    {
        get => showApproval;
        set => SetValue(ref showApproval, value);
    }

    public bool ApprovalReadonly
    {
        get => approvalReadonly;
        set => SetValue(ref approvalReadonly, value);
    }

    public bool InfoPanelVisible
    {
        get => infoPanelVisible;
        set => SetValue(ref infoPanelVisible, value);
    }

    /// <summary>
    /// A new delegate is built on each read. It reads CaseModel when invoked, so the check uses
    /// whichever case OnNextCurrentCase stored last.
    /// </summary>
    public Func<bool, Task<List<string>>> CheckRequirements => 
        async (bool isApproval) => await caseStateUiService.CheckRequirements(CaseModel, isApproval);

    public CaseReviewAndApprovalViewModel(ICaseStateUiService caseStateUiService, ClaimsUtility claimsUtility, 
        IPdfSettingsUiService pdfSettingsUiService, INavigationUiService navigationUiService)
    {
        this.userHasWritePermission = claimsUtility.HasPermissions(IncidentManagementPermissions.CaseWrite);
        this.userHasAdminPermission = claimsUtility.HasPermissions(IncidentManagementPermissions.CaseAdmin);
        this.caseStateUiService = caseStateUiService;
        this.pdfSettingsUiService = pdfSettingsUiService;
        this.navigationUiService = navigationUiService;
    }

    public void Dispose()
    {
        this.subscriptionSink?.Dispose();
    }

    public async Task InitAsync(Guid caseId)
    {
        var pdfSettings = await this.pdfSettingsUiService.GetValues();
        // This must be set before subscribing, so that a case delivered by the subscription, even
        // straight away, is evaluated with the right approval setting.
        this.useCaseApproval = pdfSettings.CaseApproval;
        this.subscriptionSink.Add(this.caseStateUiService.CurrentCase.Subscribe(OnNextCurrentCase));
        // Stored so that ReloadCase can load the same case again.
        this.caseId = caseId;
        await this.caseStateUiService.LoadCurrentCase(caseId);
        // Set only after the load request has been awaited.
        this.IsInitialized = true;
    }

    private void OnNextCurrentCase(CaseModel incomingCurrentCase)
    {
        this.CaseModel = incomingCurrentCase;
        // A case can be reviewed only while its status is neither Closed nor Archived and it is
        // flagged neither deleted nor archived.
        this.CanReview = this.CaseModel.Status != CaseStatusEnum.Status.Closed
                         && this.CaseModel.Status != CaseStatusEnum.Status.Archived
                         && !this.CaseModel.IsDeleted && !this.CaseModel.IsArchived;
        // Editing needs a reviewable case and write permission, and then at least one open review,
        // no reviews at all, or case approval switched on. Example: with two reviews, both closed,
        // and the setting off, this gives !(true && true) || false = false, so IsEdit is false.
        // With no reviews, Any() is false, so IsEdit is true.
        this.IsEdit = this.CanReview && this.userHasWritePermission
                                     && (!(this.CaseModel.CaseReviews.Any()
                                           && this.CaseModel.CaseReviews.All(cr => cr.Review.Closed))
                                         || this.useCaseApproval
                                         );
        this.Complete = this.CaseModel.Status == CaseStatusEnum.Status.Closed
                        || this.CaseModel.Status == CaseStatusEnum.Status.Archived;
        this.ShowApproval = this.CaseModel.ShowApproval(this.useCaseApproval);
        this.ApprovalReadonly = this.CaseModel.ApprovalReadonly(this.useCaseApproval);
        // This reads ApprovalReadonly, so it must stay after that assignment. If the two were
        // swapped, it would use the previous case's value.
        this.InfoPanelVisible = this.CaseModel.Checklist.Any() && !this.ApprovalReadonly;
        // Reopen is offered only to admins, on a case whose status is Closed and whose approval is
        // enabled under the setting.
        this.ReopenButtonIsShown = this.userHasAdminPermission
                                   && this.CaseModel.Status == CaseStatusEnum.Status.Closed
                                   && this.CaseModel.ApprovalEnabled(this.useCaseApproval);
    }

    public async Task ReloadCase()
    {
        // The reloaded case reaches this view model through the subscription, not through this
        // call.
        await this.caseStateUiService.LoadCurrentCase(this.caseId);
    }

    public async Task ReopenCase()
    {
        await this.caseStateUiService.ReopenCase(caseModel);
    }

    public void NavigateToStepOne()
    {
        // Builds the details path from the loaded case's id. CaseModel is null until the first
        // case has been delivered.
        this.navigationUiService.NavigateToPage($"incidentmanagement/case/details/{this.CaseModel.CaseId}");
    }
}
