/*
 * Backs a dashboard table of audits by subscribing to audit streams from the audit UI service and
 * exposing the received list, its visibility and the user's admin status for binding. Init picks
 * which stream feeds the table from its archived and deleted flags, and always relays the
 * service's filter stream through the FilterChanged event. Row actions pass straight to the audit,
 * navigation and modal services. Every subscription goes into one CompositeDisposable, so Dispose
 * ends them all together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Model.Audit;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;

namespace Comet.Application.Assured.DashboardAuditsTable;

public class DashboardAuditsTableViewModel : ViewModelBase, IDisposable
{
    private readonly IAuditUiService               auditUiService;
    private readonly INavigationUiService          navigationUiService;
    private readonly IAssuredModalUiService        assuredModalUiService;
    private readonly CompositeDisposable           subscriptionSink = new();

    public DashboardAuditsTableViewModel(IAuditUiService             auditUiService,
                                         INavigationUiService        navigationUiService,
                                         IAssuredModalUiService assuredModalUiService,
                                         ClaimsUtility               claimsUtility)
    {
        this.auditUiService           = auditUiService;
        this.navigationUiService      = navigationUiService;
        this.assuredModalUiService        = assuredModalUiService;

        // The permission check runs once, here, so UserIsAdmin reflects the claims held when the
        // view model is built.
        UserIsAdmin = claimsUtility.HasPermissions((PermissionSet)AssuredPermissions.UserAdmin);
    }

    public List<AuditModel> Audits { get => audits; set => SetValue(ref audits, value, true); }

    public int AuditCount
    {
        get => auditCount;
        set => SetValue(ref auditCount, value);
    }

    public string StatusFilter
    {
        get => statusFilter;
        set => SetValue(ref statusFilter, value);
    }

    public bool IsLoadingData
    {
        get => isLoadingData;
        set => SetValue(ref isLoadingData, value);
    }

    public bool UserIsAdmin
    {
        get => userIsAdmin;
        set => SetValue(ref userIsAdmin, value);
    }

    public bool ArchivedTable
    {
        get => archivedTable;
        set => SetValue(ref archivedTable, value);
    }

    public bool DeletedTable
    {
        get => deletedTable;
        set => SetValue(ref deletedTable, value);
    }

    public bool TableIsVisible
    {
        get => tableIsVisible;
        set => SetValue(ref tableIsVisible, value);
    }

    public bool Archived
    {
        get => archived;
        set => SetValue(ref archived, value);
    }

    /// <summary>
    /// The status and start date are set and saved before navigation, so the opened audit already
    /// shows as started.
    /// </summary>
    public async Task StartAudit(AuditModel audit)
    {
        audit.Status    = AuditStatusEnum.Status.Started;
        audit.StartDate = DateTime.Now;

        await auditUiService.UpdateAuditAsync(audit);

        OpenAudit(audit);
    }

    public void OpenAudit(AuditModel auditModel) { navigationUiService.NavigateToAudit(auditModel.AuditId, false, true); }

    public async Task EditAudit(AuditModel auditModel) { await assuredModalUiService.ShowAuditModal(auditModel.AuditId); }

    public async Task ShowTORModal(Guid auditId) { await assuredModalUiService.ShowTORModal(auditId); }

    public async Task ArchiveAudit(Guid auditId) { await auditUiService.ArchiveAuditAsync(auditId); }

    public void ClearAuditFilter()
    {
        AuditCount = Audits.Count;
        StatusFilter = null;
    }

    /// <summary>
    /// A parent audit counts as not editable only when every child in the loaded Audits fails the
    /// check. All returns true on an empty set, so a parent with no loaded children is disabled for
    /// a non-admin.
    /// </summary>
    public bool DisableEditingAudit(AuditModel auditModel)
    {
        if (!auditModel.IsParent)
            return CheckAuditState(auditModel.Status);

        return Audits.Where(a => a.ParentId.GetValueOrDefault() == auditModel.AuditId)
                     .ToList()
                     .All(c => CheckAuditState(c.Status));
    }

    private bool CheckAuditState(AuditStatusEnum.Status status)
    {
        // For an admin this is always false, so nothing is disabled. For other users, only an
        // audit whose status is the enum's default value stays editable.
        return !UserIsAdmin && status != default;
    }

    /// <summary>
    /// The fields are written directly, so no change notification fires for them. The archived and
    /// deleted streams are subscribed only for admins, and the dashboard stream only when neither
    /// flag is set. A non-admin with either flag therefore gets no audit list.
    /// </summary>
    public void Init(bool archivedTable, bool deletedTable)
    {
        this.archivedTable = archivedTable;
        this.deletedTable = deletedTable;

        if (UserIsAdmin)
        {
            if (this.archivedTable)
                subscriptionSink.Add(auditUiService.ArchivedAudits.Subscribe(OnNextAudits));

            if (this.deletedTable)
                subscriptionSink.Add(auditUiService.DeletedAudits.Subscribe(OnNextAudits));
        }

        if (!this.archivedTable && !this.deletedTable)
            subscriptionSink.Add(auditUiService.AuditsForDashboard.Subscribe(OnNextAudits));

        subscriptionSink.Add(auditUiService.AuditFilter.Subscribe(OnNextAuditFilter));
    }

    public void OnNextAudits(List<AuditModel> incomingAudits)
    {
        Audits       = incomingAudits;
        // The table is shown only for a non-null list with at least one audit.
        TableIsVisible = Audits?.Any() == true;
    }

    private void OnNextAuditFilter(string incomingFilter)
    {
        OnFilterChanged(incomingFilter);
    }

    private void OnFilterChanged(string filter)
    {
        FilterChanged?.Invoke(this, filter);
    }

    public event EventHandler<string> FilterChanged;

    public async Task CreateAudit()
    {
        // Guid.Empty as the id opens the audit modal with no existing audit.
        await assuredModalUiService.ShowAuditModal(Guid.Empty);
    }

    public void ClearFilters()
    {
        // The null filter returns through the AuditFilter subscription and is raised as
        // FilterChanged.
        auditUiService.SetAuditFilter(null);
        AuditCount = Audits.Count;
    }

    public void Dispose() { subscriptionSink.Dispose(); }

#region Fields

    private List<AuditModel> audits;

    private int auditCount;

    private string statusFilter;

    private bool isLoadingData;

    private bool userIsAdmin;

    private bool archivedTable;

    private bool deletedTable;

    private bool tableIsVisible;

    private bool archived;

#endregion
}
