/*
 * View model behind the investigation grid. It exposes permission flags and loading state as
 * change-notifying properties, and relays each value of the dashboard filter stream to the
 * component as FilterChanged. It serves the grid's paged and field queries through the REST
 * service after forcing Archived and IsDeleted filters that match the table's mode. Init must run
 * before data requests, so that the mode flags are set, and Dispose ends the two subscriptions
 * Init adds. Create, archive and restore go through the dashboard service, which reloads the
 * report afterwards.
 */
using Comet.Application.Dashboard.Services.Interface;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Common.Permissions;
using Comet.Model.Investigation;
using Comet.Model.Models.Paging;
using Comet.Resources.InvestigateModule.Dashboard;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System;

namespace Comet.Application.Dashboard.InvestigationTable
{
    public class InvestigationTableViewModel : ViewModelBase
    {
        private readonly IDashboardUiService dashboardUiService;

        private readonly IInvestigationRestService investigationRestService;

        private readonly ICometModalUiService cometModalUiService;

        private readonly IInvestigationStateUiService investigationStateUiService;

        private readonly INavigationUiService navigationUiService;

        private bool userIsAdmin;

        private bool archivedTable;

        private bool deletedTable;

        private bool tableIsVisible;

        private List<InvestigationTableRowModel> investigations;

        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        /// <summary>
        /// Raised with each value of the dashboard filter stream; a null argument means filters
        /// were cleared.
        /// </summary>
        public event EventHandler<object> FilterChanged;

        private bool isReadOnly;
        private bool isLoading;

        public InvestigationTableViewModel(IDashboardUiService dashboardUiService,
            IInvestigationRestService investigationRestService,
            ClaimsUtility claimsUtility,
            ICometModalUiService cometModalUiService,
            IInvestigationStateUiService investigationStateUiService,
            INavigationUiService navigationUiService)
        {
            this.dashboardUiService = dashboardUiService;
            this.investigationRestService = investigationRestService;
            this.cometModalUiService = cometModalUiService;
            this.investigationStateUiService = investigationStateUiService;
            this.navigationUiService = navigationUiService;

            // Both permission checks run once, here, so the flags reflect the claims at
            // construction time.
            UserIsAdmin = claimsUtility.HasPermissions((PermissionSet) InvestigatePermissions.CanEnterDateAtCase);
            IsReadOnly = !claimsUtility.HasPermissions((PermissionSet) InvestigatePermissions.CanCreateInvestigation);
        }

        public bool UserIsAdmin
        {
            get => userIsAdmin;
            set => SetValue(ref userIsAdmin, value);
        }

        public List<InvestigationTableRowModel> Investigations
        {
            get => investigations;
            set => SetValue(ref investigations, value, true);
        }

        public bool TableIsVisible
        {
            get => tableIsVisible;
            set => SetValue(ref tableIsVisible, value);
        }

        public bool IsLoading
        {
            get => isLoading;
            set => SetValue(ref isLoading, value);
        }

        public bool IsReadOnly
        {
            get => isReadOnly;
            set => SetValue(ref isReadOnly, value);
        }

        /// <summary>
        /// Shares the deletedTable field set by Init, and is passed to the REST calls alongside the
        /// forced filter.
        /// </summary>
        public bool IsDeleted
        {
            get => deletedTable;
            set => SetValue(ref deletedTable, value);
        }

        public string GetCaseStep1Url(Guid caseId) =>
            navigationUiService.GetCaseStep1Url(caseId);

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public void Init(bool archivedTable, bool deletedTable)
        {
            this.archivedTable = archivedTable;
            this.deletedTable = deletedTable;

            // Both subjects replay their latest value, so these handlers can fire during Init
            // itself.
            subscriptionSink.Add(dashboardUiService.InvestigationFilter.Subscribe(OnNextInvestigationFilter));
            subscriptionSink.Add(investigationStateUiService.IsLoading.Subscribe(OnNextIsLoading));
        }

        public async Task ArchiveInvestigation(Guid investigationId)
        {
            await dashboardUiService.ArchiveInvestigationAsync(investigationId);
        }

        public async Task RestoreInvestigation(Guid investigationId)
        {
            await dashboardUiService.RestoreInvestigationAsync(investigationId);
        }

        public string GetFileName()
        {
            // The name joins a fixed prefix, two localized resource strings and the current local
            // time in FileDateFormat, so exports made at different times get different names.
            return
                $"COMETRootApp_{Resources.InvestigateModule.Dashboard.Dashboard.Investigations}_{Resources.Common.Common.Export}_{DateTime.Now.ToString(FormatConstants.FileDateFormat)}.xlsx";
        }


        private void OnNextInvestigationFilter(object incomingFilter)
        {
            OnFilterChanged(incomingFilter);
        }

        private void OnFilterChanged(object filter)
        {
            FilterChanged?.Invoke(this, filter);
        }

        public async Task<PagedModel<InvestigationTableRowModel>> GetPagedInvestigations(PagedRequestModel request)
        {
            // The list is copied to a local because a property cannot be passed by ref; it is
            // written back because a null list is replaced by a new one.
            var filters = request.Filters;
            EnsureArchivedFilter(ref filters, archivedTable);
            EnsureDeletedFilter(ref filters, deletedTable);
            request.Filters = filters;

            return await investigationRestService.GetPagedInvestigations(request, IsDeleted);
        }

        public async Task<List<InvestigationTableRowModel>> GetFields(FieldRequestModel request)
        {
            var filters = request.Filters;
            EnsureArchivedFilter(ref filters, archivedTable);
            EnsureDeletedFilter(ref filters, deletedTable);
            request.Filters = filters;

            return await investigationRestService.GetInvestigationFieldListAsync(request, IsDeleted);
        }

        /// <summary>
        /// Replaces any filter on Archived, matched case-insensitively, with one Equal filter set
        /// to filterValue, so a client cannot override the table's mode. Example: [archived=true,
        /// Name contains "x"] with false becomes [Name contains "x", Archived=false]; null becomes
        /// [Archived=false]. The ToList snapshot lets items be removed from the list being
        /// searched.
        /// </summary>
        private void EnsureArchivedFilter(ref List<FilterModel> filters, bool filterValue)
        {
            var archivedField = nameof(InvestigationTableRowModel.Archived);

            var archivedFilter = new FilterModel
            {
                FieldName = archivedField, Operator = FilterOperator.Equal, Value = filterValue
            };

            if (filters == null)
            {
                filters = new List<FilterModel> { archivedFilter };
                return;
            }

            foreach (var f in filters.Where(f =>
                         f.FieldName.Equals(archivedField, StringComparison.InvariantCultureIgnoreCase)).ToList())
                filters.Remove(f);

            filters.Add(archivedFilter);
        }

        /// <summary>
        /// Same replacement as EnsureArchivedFilter, for the IsDeleted field.
        /// </summary>
        private void EnsureDeletedFilter(ref List<FilterModel> filters, bool filterValue)
        {
            var deletedField = nameof(InvestigationTableRowModel.IsDeleted);

            var archivedFilter = new FilterModel
            {
                FieldName = deletedField, Operator = FilterOperator.Equal, Value = filterValue
            };

            if (filters == null)
            {
                filters = new List<FilterModel> { archivedFilter };
                return;
            }

            foreach (var f in filters.Where(f =>
                         f.FieldName.Equals(deletedField, StringComparison.InvariantCultureIgnoreCase)).ToList())
                filters.Remove(f);

            filters.Add(archivedFilter);
        }

        public async Task CreateInvestigation()
        {
            // The report reloads after the modal task completes, whatever the dialog's outcome.
            await cometModalUiService.ShowNewInvestigationModal(false);
            await dashboardUiService.LoadReportAsync();
        }

        public void ClearFilters()
        {
            // Publishes null; through FilterChanged the component then clears filtering, sorting
            // and search.
            dashboardUiService.SetInvestigationFilter(null);
        }

        private void OnNextIsLoading(bool isLoading)
        {
            // Setting IsLoading raises a property change, which re-renders the component.
            IsLoading = isLoading;
        }
    }
}
