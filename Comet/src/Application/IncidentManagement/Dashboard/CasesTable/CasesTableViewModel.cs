/*
 * Backs a cases table: it relays case filter strings from the dashboard service as FilterChanged
 * events, fetches paged rows and field lists from the case REST service, and passes table actions
 * such as archiving, opening an investigation, creating a case or loading a case to other
 * services. Init should be called before use, because it records which archived and deleted state
 * the table shows and subscribes to the filter stream. Dispose ends that subscription. Every paged
 * or field request has its IsArchived and IsDeleted filters replaced by those two flags, whatever
 * the caller sent.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Common.Permissions;
using Comet.Model.Models.Case;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;

#endregion

namespace Comet.Application.IncidentManagement.Dashboard.CasesTable;

public class CasesTableViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Holds the filter subscription made in Init, so disposing the view model stops FilterChanged
    /// from firing. Each call to Init adds another subscription.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
    private readonly ICometModalUiService cometModalUiService;
    private readonly ICaseDashboardUiService dashboardUiService;
    private readonly INavigationUiService navigationUiService;
    private readonly ICaseRestService caseRestService;
    private readonly ICaseStateUiService caseStateUiService;

    private bool isUserAdmin;
    private string statusFilter;
    private const string exportName = "Cases";
    private bool isLoadingData;
    /// <summary>
    /// Both flags stay false until Init runs, so requests made before then are limited to cases
    /// that are neither archived nor deleted.
    /// </summary>
    private bool archivedTable = false;
    private bool deletedTable = false;
    private List<CaseModel> cases;
    private PagedModel<CaseModel> pagedModels;
    private bool hasNoCases;
    private bool userHasWritePermission;

    public event EventHandler<string> FilterChanged;

    public CasesTableViewModel(ICaseDashboardUiService caseDashboardDashboardUiService, ClaimsUtility claimsUtility, ICometModalUiService cometModalUiService, INavigationUiService navigationUiService, ICaseRestService caseRestService, ICaseStateUiService caseStateUiService)
    {
        dashboardUiService = caseDashboardDashboardUiService;
        this.cometModalUiService = cometModalUiService;
        this.navigationUiService = navigationUiService;
        this.caseRestService = caseRestService;
        this.caseStateUiService = caseStateUiService;
        // Both permission flags are read once here and are not refreshed later.
        IsUserAdmin = claimsUtility.HasPermissions(IncidentManagementPermissions.AdminManageSystemSettings);
        UserHasWritePermission = claimsUtility.HasPermissions(IncidentManagementPermissions.GeneralAccess);
    }

    #region Properties

    public bool IsUserAdmin
    {
        get => isUserAdmin;
        set => SetValue(ref isUserAdmin, value);
    }

    public bool IsLoadingData
    {
        get => isLoadingData;
        set => SetValue(ref isLoadingData, value);
    }

    public string StatusFilter
    {
        get => statusFilter;
        set => SetValue(ref statusFilter, value);
    }

    public List<CaseModel> Cases
    {
        get => cases;
        set => SetValue(ref cases, value, false, exportName);
    }

    public bool HasNoCases
    {
        get => hasNoCases;
        set => SetValue(ref hasNoCases, value);
    }

    public bool UserHasWritePermission
    {
        get => userHasWritePermission;
        set => SetValue(ref userHasWritePermission, value);
    }

    #endregion

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void Init(bool archivedTable, bool deletedTable)
    {
        this.archivedTable = archivedTable;
        this.deletedTable = deletedTable;

        subscriptionSink.Add(dashboardUiService.CaseFilterSubject.Subscribe(OnNextCaseFilter));
    }

    public async Task ArchiveCase(Guid id)
    {
        await dashboardUiService.ArchiveCase(id);
    }

    public void ClearAuditFilter()
    {
        StatusFilter = null;
    }

    public string GetFileName()
    {
        // exportName is a non-empty constant, so this branch is the one taken. The "ddMMyy" format
        // gives six digits from local time, day first.
        if (!string.IsNullOrEmpty(exportName))
        {
            return
                $"COMETRootApp_{exportName}_Export_{DateTime.Now.ToString("ddMMyy")}.xlsx";
        }
        return
            $"COMETRootApp_Cases_Export_{DateTime.Now.ToString("ddMMyy")}.xlsx";
    }

    /// <summary>
    /// Styling and text depend only on whether InvestigationId has a value.
    /// </summary>
    public string InvestigationIconStyling(CaseModel caseModel) => caseModel.InvestigationId.HasValue ? "primary-link assured-action-btn custom-button" : "disabled-icon-btn";
    public string InvestigationIconText(CaseModel caseModel) => caseModel.InvestigationId.HasValue ? "Go To Investigation" : "No Related Investigation";

    public void ClearCaseFilters()
    {
        dashboardUiService.SetCaseFilter(null);
    }

    public async Task ShowCaseModal()
    {
        var result = await cometModalUiService.ShowCaseModal();

        // Case data is reloaded only when the modal was not cancelled.
        if (!result.Cancelled)
        {
            await dashboardUiService.GetCaseData();
        }
    }

    public void OpenInvestigation(CaseModel caseModel)
    {
        // Without an investigation id nothing happens.
        if (caseModel.InvestigationId.HasValue)
        {
            // The comparison is an exact, case-sensitive match. Any other format, including null,
            // goes to discovery lite.
            if (caseModel.InvestigationFormat == "COM")
            {
                navigationUiService.NavigateToSidGrid(caseModel.InvestigationId.Value, false, true);
            }
            else
            {
                navigationUiService.NavigateToDiscoveryLite(caseModel.InvestigationId.Value, false, true);
            }
        }
    }

    public async Task<PagedModel<CaseModel>> GetPagedCases(PagedRequestModel request)
    {
        var filters = request.Filters;
        EnsureArchivedFilter(ref filters, archivedTable);
        EnsureDeletedFilter(ref filters, deletedTable);
        request.Filters = filters;

        pagedModels = await caseRestService.GetPagedCases(request);

        // This reflects only the returned page, so a request beyond the last page also yields
        // true.
        HasNoCases = pagedModels.Items.Count == 0;

        return pagedModels;
    }

    public async Task<List<CaseModel>> GetCaseFields(FieldRequestModel request)
    {
        var filters = request.Filters;
        EnsureArchivedFilter(ref filters, archivedTable);
        EnsureDeletedFilter(ref filters, deletedTable);
        request.Filters = filters;

        return await caseRestService.GetCaseFieldListAsync(request);
    }

    public async Task LoadCurrentCase(Guid caseId)
    {
        await caseStateUiService.LoadCurrentCase(caseId);
    }

    #region Private Methods

    /// <summary>
    /// Each incoming filter string is forwarded unchanged to FilterChanged subscribers.
    /// </summary>
    private void OnNextCaseFilter(string incomingFilter)
    {
        OnFilterChanged(incomingFilter);
    }

    private void OnFilterChanged(string filter)
    {
        FilterChanged?.Invoke(this, filter);
    }

    private void EnsureArchivedFilter(ref List<FilterModel> filters, bool filterValue)
    {
        string archivedField = "IsArchived";

        FilterModel filter = new FilterModel
        {
            FieldName = archivedField,
            Operator = FilterOperator.Equal,
            Value = filterValue
        };

        // A null list becomes a list containing only the forced filter.
        if (filters == null)
        {
            filters = new List<FilterModel>
            {
                filter
            };
            return;
        }

        // Matching ignores case, so an entry named "isarchived" is also dropped. The matches are
        // copied with ToList first so the list is not changed while it is being enumerated.
        var filtersToRemove = filters.Where(f => f.FieldName.Equals(archivedField, StringComparison.InvariantCultureIgnoreCase)).ToList();
        foreach (var fr in filtersToRemove)
        {
            filters.Remove(fr);
        }
        // Example: [IsArchived = true, Status = Open] with filterValue false becomes [Status =
        // Open, IsArchived = false]. The forced filter always ends up last.
        filters.Add(filter);
    }

    /// <summary>
    /// Same steps as EnsureArchivedFilter, applied to the IsDeleted field.
    /// </summary>
    private void EnsureDeletedFilter(ref List<FilterModel> filters, bool filterValue)
    {
        string deletedField = "IsDeleted";
        FilterModel filter = new FilterModel
        {
            FieldName = deletedField,
            Operator = FilterOperator.Equal,
            Value = filterValue
        };

        if (filters == null)
        {
            filters = new List<FilterModel>
            {
                filter
            };
            return;
        }

        var filtersToRemove = filters.Where(f => f.FieldName.Equals(deletedField, StringComparison.InvariantCultureIgnoreCase)).ToList();
        foreach (var fr in filtersToRemove)
        {
            filters.Remove(fr);
        }
        filters.Add(filter);
    }
    #endregion
}
