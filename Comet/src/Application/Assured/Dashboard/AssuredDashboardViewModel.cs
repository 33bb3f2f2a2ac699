/*
 * Drives the assured dashboard. It subscribes to audit, action and filter streams from the audit
 * and action services, keeps the latest lists, and derives an audit count and per-status chart
 * data from them. Clicking a chart slice sends a filter through the audit service, and the view
 * model applies it when the filter stream emits. InitAsync must run before any data or filter
 * reaches the view model, and Dispose ends every subscription it added.
 */
using Comet.Model.Action;
using Comet.Model.Audit;
using Comet.Model.Models.AssuredAction;
using Comet.Model.Report;
using Comet.Shared.Abstractions;
using Comet.Application.Assured.Services.Interfaces;
using Syncfusion.Blazor.Charts;
using System.Reactive.Disposables;
using Comet.Common.Permissions;
using Comet.Common.Enums;
using Comet.Utility;

namespace Comet.Application.Assured.Dashboard;

public class AssuredDashboardViewModel : ViewModelBase, IDisposable {
    private readonly IAuditActionUiService auditActionUiService;
    private readonly IAuditUiService auditUiService;
    private readonly IAssuredModalUiService assuredModalUiService;
    private List<ActionTableRowModel> actions;
    private int auditCount;
    private List<AuditModel> audits;
    private List<ReportChartModel> chartModels;
    private bool isLoadingData = false;
    private string statusFilter;
    private bool isAssuredAdmin;
    private string auditTableFilter;
    private readonly CompositeDisposable subscriptionSink = new();

    public AssuredDashboardViewModel(
        IAuditActionUiService auditActionUiService,
        IAuditUiService auditUiService,
        ClaimsUtility claimsUtility,
        IAssuredModalUiService assuredModalUiService
    ) {
        this.auditActionUiService = auditActionUiService;
        this.auditUiService = auditUiService;
        // Read once at construction; when true, LoadAudits also loads archived and deleted audits.
        IsAssuredAdmin = claimsUtility.HasPermissions(AssuredPermissions.Admin);
        this.assuredModalUiService = assuredModalUiService;
    }
    public List<ActionTableRowModel> Actions {
        get {
            return actions;
        }

        set {
            SetValue(ref actions, value);
        }
    }
    public int AuditCount {
        get {
            return auditCount;
        }

        set {
            SetValue(ref auditCount, value, false);
        }
    }
    public List<AuditModel> Audits {
        get {
            return audits;
        }

        set {
            SetValue(ref audits, value);
        }
    }

    public List<ReportChartModel> ChartModels {
        get {
            return chartModels;
        }

        set {
            SetValue(ref chartModels, value);
        }
    }
    public bool IsLoadingData {
        get {
            return isLoadingData;
        }

        set {
            SetValue(ref isLoadingData, value, false);
        }
    }
    public string StatusFilter {
        get {
            return statusFilter;
        }

        set {
            SetValue(ref statusFilter, value, false);
        }
    }
    public bool IsAssuredAdmin {
        get {
            return isAssuredAdmin;
        }

        set {
            SetValue(ref isAssuredAdmin, value, false);
        }
    }

    public string AuditTableFilter {
        get {
            return auditTableFilter;
        }

        set {
            SetValue(ref auditTableFilter, value, false);
        }
    }
    public async Task CreateAudit() {
        // Passes Guid.Empty rather than the id of an existing audit.
        await assuredModalUiService.ShowAuditModal(Guid.Empty);
    }

    public void Dispose() {
        subscriptionSink?.Dispose();
    }

    public async Task InitAsync() {
        // Subscribing before the loads below means anything the streams emit during loading
        // reaches the handlers; each subscription lives in subscriptionSink until Dispose.
        subscriptionSink.Add(auditUiService.AuditsForDashboard.Subscribe(OnNextAudits));
        subscriptionSink.Add(auditActionUiService.ActionsForDashboard.Subscribe(OnNextActions));
        subscriptionSink.Add(auditUiService.AuditFilter.Subscribe(OnNextAuditFilter));

        // The loading flag covers both the audit loads and the action load, which run one after
        // the other.
        IsLoadingData = true;
        await LoadAudits();
        await auditActionUiService.LoadActionsForDashboard();
        IsLoadingData = false;
    }

    public void SetChartModel() {
        // Grouping by status turns audits with statuses Open, Open, Closed into two slices,
        // ("Open", 2) and ("Closed", 1), each coloured from the status's integer value.
        ChartModels = Audits.GroupBy(x => x.DisplayStatus)
                               .Select(x => new ReportChartModel(x.Key.ToString(), x.Count(), AuditStatusEnum.GetColor((int)x.Key))).ToList();
    }

    private void OnNextActions(List<ActionTableRowModel> actions) {
        Actions = actions;
    }

    private void OnNextAudits(List<AuditModel> audits) {
        Audits = audits;
        // A new audit list replaces any filtered count with the full count and rebuilds the chart.
        AuditCount = Audits.Count;
        SetChartModel();
    }
    private void OnNextAuditFilter(string filterValue) {
        AuditTableFilter = filterValue;
        // Counts audits whose status text equals the filter. A null filter matches none and gives
        // 0, so ClearFilters sets the full count afterwards.
        AuditCount = Audits.Count(x => x.DisplayStatus.ToString() == filterValue);
    }

    private async Task LoadAudits() {
        await auditUiService.LoadAuditsForDashboardAsync();
        if (IsAssuredAdmin) {
            await auditUiService.LoadArchivedAudits();
            await auditUiService.LoadDeletedAudits();
        }
    }
    public void ApplyAuditFilter(AccumulationPointEventArgs args) {
        // The point's X value is the status name that SetChartModel used as the slice label, so it
        // matches DisplayStatus.ToString() in OnNextAuditFilter.
        var filterValue = args.Point.X.ToString();
        SetAuditFilter(filterValue);
    }
    public void SetAuditFilter(string filterValue) {
        // The view model does not apply the filter here; AuditTableFilter and AuditCount change
        // only when the AuditFilter stream emits to OnNextAuditFilter.
        auditUiService.SetAuditFilter(filterValue);
    }

    public void ClearFilters() {
        auditUiService.SetAuditFilter(null);
        AuditCount = Audits.Count;
    }

    public Task ActionUpdated() {
        // Returns the load task so the caller can await the refresh.
        return auditActionUiService.LoadActionsForDashboard();
    }
}
