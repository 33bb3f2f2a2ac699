/*
 * Holds the state behind both lite review-and-approval pages. InitAsync subscribes to the current
 * investigation combined with the admin PDF settings, and to the current comet factors. It then
 * has the investigation state service load or refresh the investigation and computes the
 * requirement checklist before setting IsInitialized. Each combined emission re-derives the
 * review, completion, approval and edit flags that the pages read during rendering. Reload, reopen
 * and navigation delegate to the injected services, and Dispose ends every subscription collected
 * in the sink.
 */
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Comet.Application.Investigation.Services;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common;
using Comet.Common.Constants;
using Comet.Common.Permissions;
using Comet.Model.Investigation;
using Comet.Model.InvestigationCometFactor;
using Comet.Services.Interface;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;

namespace Comet.Application.Investigation.CometLiteReviewAndApproval;

public class CometLiteReviewAndApprovalViewModel : Shared.Abstractions.ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
    private readonly IPdfSettingsUiService pdfSettingsUiService;
    private readonly INavigationUiService navigationUiService;
    private readonly IInvestigationSummaryUiService investigationSummaryUiService;
    /// <summary>
    /// Read once in the constructor, so a permission change during the view model's lifetime is not
    /// picked up.
    /// </summary>
    private readonly bool userHasWritePermission;
    private bool isInitialized;
    private bool isEdit;
    private bool canReview;
    private bool canReopenInvestigation;
    private bool complete;
    private bool showApproval;
    private bool showReview;

    /// <summary>
    /// Collects each subscription made in InitAsync so that Dispose can end them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private InvestigationModel investigationModel;
    private List<InvestigationCometFactorModel> cometFactors;
    private bool infoPanelIsVisible;
    private List<string> checklist;
    private bool approvalEnabled;


    public CometLiteReviewAndApprovalViewModel(
        IInvestigationStateUiService investigationStateUiService,
        IInvestigationUiService investigationUiService, IInvestigationCometFactorUiService investigationCometFactorUiService,
        IPdfSettingsUiService pdfSettingsUiService,
        INavigationUiService navigationUiService, IInvestigationSummaryUiService investigationSummaryUiService, ClaimsUtility claimsUtility)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.investigationCometFactorUiService = investigationCometFactorUiService;
        this.pdfSettingsUiService = pdfSettingsUiService;
        this.navigationUiService = navigationUiService;
        this.investigationSummaryUiService = investigationSummaryUiService;
        userHasWritePermission = claimsUtility.HasPermissions(InvestigatePermissions.Write);
    }

    public bool IsInitialized
    {
        get => isInitialized;
        set => SetValue(ref isInitialized, value);
    }

    /// <summary>
    /// When Checklist is null, the lifted comparison null &gt; 0 is false and the panel stays
    /// hidden; with two unmet requirements on an open investigation, it is shown.
    /// </summary>
    public bool InfoPanelIsVisible => Checklist?.Count > 0 && !Complete;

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

    public bool CanReview
    {
        get => canReview;
        set => SetValue(ref canReview, value);
    }

    public InvestigationModel Investigation
    {
        get => investigationModel;
        set => SetValue(ref investigationModel, value);
    }

    public List<string> Checklist
    {
        get => checklist;
        set => SetValue(ref checklist, value);
    }

    public bool ShowReview
    {
        get => showReview;
        set => SetValue(ref showReview, value);
    }

    /// <summary>
    /// The returned function always passes true as the last argument, whereas InitAsync passes
    /// false; isApproval comes from the caller.
    /// </summary>
    public Func<bool, Task<List<string>>> CheckRequirements => isApproval => investigationStateUiService.CheckRequirements(Investigation, Investigation.InvestigationCometFactors, isApproval, true);

    public bool CanReopenInvestigation => userHasWritePermission && !Investigation.IsDeleted && !Investigation.Archived;

    public async Task InitAsync(Guid investigationId)
    {
        // Subscribing before the state service loads lets values published during that load reach
        // the handlers. CombineLatest fires only after both the investigation and the settings
        // have produced a value, and again whenever either one changes.
        subscriptionSink.Add(
            investigationStateUiService
                .CurrentInvestigation
                .CombineLatest(pdfSettingsUiService.AdminSettings)
                .Subscribe(OnNextInvestigationAndSettings));

        subscriptionSink.Add(
            investigationCometFactorUiService.CurrentCometFactors
                .Subscribe(OnNextCurrentCometFactors));
        

        // The state service is initialised when it holds no investigation or another one. When it
        // already holds this one it is refreshed so that a revisit shows current data.
        if (investigationStateUiService.InvestigationId != investigationId)
        {
            await investigationStateUiService.InitAsync(investigationId);
        }
        else
        {
            await investigationStateUiService.RefreshInvestigationAsync();
        }

        // Investigation is dereferenced here, so the combined subscription must have set it by the
        // time the load above completes.
        Checklist = await investigationStateUiService.CheckRequirements(Investigation, Investigation.InvestigationCometFactors, true, false);

        // Set last, so the pages render their content only once the checklist is in place.
        IsInitialized = true;

    }

    private void OnNextInvestigationAndSettings((InvestigationModel investigation, Model.Models.Setting.SettingCollection pdfSetting) result)
    {
        Investigation = result.investigation;
        // These flags are set in order because ShowApproval, ShowReview and IsEdit all read
        // Complete, which is assigned just below.
        CanReview = Investigation.Status != StatusConstant.GetValue("Closed") && !Investigation.IsDeleted && !Investigation.Archived;
        Complete = Investigation.Status == "CLS";
        // Example: an open investigation with approval off in the settings and ShowApproval false
        // on the model gives false; once it is complete, only the model's own flag can make this
        // true.
        ShowApproval = (!Complete && result.pdfSetting.InvestigationApproval) || Investigation.ShowApproval;
        ShowReview = (!Complete && result.pdfSetting.InvestigationReview) || Investigation.ShowReview;
        // The ternary binds after both && tests. With at least one review and all reviews closed,
        // editing follows the approval setting; otherwise, for example with no reviews or one open
        // review, it is allowed, still subject to write permission and an incomplete
        // investigation.
        IsEdit = userHasWritePermission && !Complete && (Investigation.InvestigationReviews.Any() && Investigation.InvestigationReviews.All(r => r.Review.Closed) ? result.pdfSetting.InvestigationApproval : true);
    }

    private void OnNextCurrentCometFactors(List<InvestigationCometFactorNavModel> incomingCometFactors)
    {
        // ToList with the base model type builds a new list typed as the base class, holding the
        // same references as the incoming navigation models.
        cometFactors = incomingCometFactors.ToList<InvestigationCometFactorModel>();
    }

    public async Task ReloadInvestigation()
    {
        await investigationStateUiService.LoadCurrentInvestigation();
    }

    public void NavigateToStepOne()
    {
        // With an AuditId, step one is the assured-lite discover-and-analyse page; without one, it
        // is the discovery-lite page.
        if (Investigation.AuditId.HasValue)
            navigationUiService.NavigateToAssuredLiteDiscoverAndAnalyse(Investigation.InvestigationId);
        else
            navigationUiService.NavigateToDiscoveryLite(Investigation.InvestigationId);
    }

    public async Task ReopenInvestigation()
    {
        await investigationSummaryUiService.ReOpenInvestigation(Investigation);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }
}
