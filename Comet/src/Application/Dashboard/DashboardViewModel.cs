/*
 * Holds the state behind the dashboard's status chart and investigation table, and keeps both in
 * step through observables exposed by the dashboard UI service. InitAsync subscribes to the
 * service's filter and report streams, then asks the service to load the report. Each report
 * emission rebuilds ChartModels and the total count. Filter changes go out through the service and
 * come back through the filter stream into InvestigationTableFilter. Dispose tears down the
 * subscriptions collected in subscriptionSink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Dashboard.Services.Interface;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Common.Permissions;
using Comet.Common.Settings;
using Comet.Model.Investigation;
using Comet.Model.Report;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Utility;
using Microsoft.Extensions.Options;
using Syncfusion.Blazor.Charts;

namespace Comet.Application.Dashboard
{
    public class DashboardViewModel : ViewModelBase, IDisposable
    {
        private readonly ICometModalUiService cometModalUiService;
        private readonly IDashboardModalUiService dashboardModalUiService;
        private readonly IDashboardUiService dashboardUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        /// <summary>
        /// Collects every subscription made in SubscribeToDataAndNotifications so that Dispose
        /// releases them together.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();
        private List<ReportChartModel> chartModels;
        private int investigationsCount;
        private object investigationTableFilter;
        private bool isActionTrackerEnabled;
        private bool isInitialised;
        private bool isLoadingData;
        private bool isReadOnly;
        private bool isSystemAdmin;
        private bool showUnassignedInvestigations;

        public DashboardViewModel(IDashboardUiService dashboardUiService,
            IOptionsMonitor<CometSettings> cometSettings,
            IDashboardModalUiService dashboardModalUiService,
            ICometModalUiService cometModalUiService,
            IInvestigationStateUiService investigationStateUiService,
            ClaimsUtility claimsUtility)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.dashboardUiService = dashboardUiService;
            this.dashboardModalUiService = dashboardModalUiService;
            this.cometModalUiService = cometModalUiService;

            // The settings and permission flags are read once here, and no change handler is
            // registered, so later changes to settings or claims are not reflected.
            IsActionTrackerEnabled = cometSettings.CurrentValue.ActionTracker;
            // Read-only means the user lacks the investigation view permission.
            IsReadOnly = !claimsUtility.HasPermissions(InvestigatePermissions.investigationView);
            IsAdmin = claimsUtility.HasPermissions(InvestigatePermissions.accessAdmin);
        }

        public List<ReportChartModel> ChartModels { get => chartModels; set => SetValue(ref chartModels, value); }
        public int InvestigationsCount { get => investigationsCount; set => SetValue(ref investigationsCount, value); }
        public object InvestigationTableFilter { get => investigationTableFilter; set => SetValue(ref investigationTableFilter, value); }
        public bool IsActionTrackerEnabled { get => isActionTrackerEnabled; set => SetValue(ref isActionTrackerEnabled, value); }
        public bool IsLoadingData { get => isLoadingData; set => SetValue(ref isLoadingData, value); }

        public bool IsReadOnly { get => isReadOnly; set => SetValue(ref isReadOnly, value); }

        public bool IsAdmin { get => isSystemAdmin; set => SetValue(ref isSystemAdmin, value); }

        public bool ShowUnassignedInvestigations { get => showUnassignedInvestigations; set => SetValue(ref showUnassignedInvestigations, value); }

        public void Dispose() => subscriptionSink?.Dispose();

        /// <summary>
        /// Raises both this view model's loading flag and the shared investigation loading state
        /// around the load. No try/finally is used, so an exception from LoadData leaves both flags
        /// set to true.
        /// </summary>
        public async Task InitAsync()
        {
            IsLoadingData = true;

            investigationStateUiService.SetLoading(true);

            // Subscribing comes before the load so the report handler is already attached when
            // LoadReportAsync runs. Each call adds another pair of subscriptions, so this should
            // run once per instance.
            SubscribeToDataAndNotifications();

            await LoadData();

            IsLoadingData = false;

            investigationStateUiService.SetLoading(false);
        }

        public void SetInvestigationFilter(object filterValue)
        {
            // Does not set InvestigationTableFilter directly; the value comes back through the
            // service's filter stream into OnNextInvestigationFilter.
            dashboardUiService.SetInvestigationFilter(filterValue);
        }

        public void SubscribeToDataAndNotifications()
        {
            subscriptionSink.Add(dashboardUiService.InvestigationFilter.Subscribe(OnNextInvestigationFilter));
            subscriptionSink.Add(dashboardUiService.Report.Subscribe(OnNextReport));
        }

        private async Task LoadData()
        {
            await dashboardUiService.LoadReportAsync();
        }

        /// <summary>
        /// Requires ChartModels to have been set by a report before a string point is clicked. For
        /// example, with slices described "Open" (3) and "Closed" (5), clicking "Open" sets the
        /// count to 3.
        /// </summary>
        public void ApplyFilter(AccumulationPointEventArgs args)
        {
            var selectedStatus = args.Point.X;

            if (selectedStatus is string valueAsString && !string.IsNullOrEmpty(valueAsString))
            {
                InvestigationsCount = ChartModels
                    .Where(c => c.Description == valueAsString)
                    .Sum(c => c.Count);
            }

            // The filter is passed on even when X is not a non-empty string, and in that case the
            // count stays as it was.
            SetInvestigationFilter(selectedStatus);
        }

        public void ClearFilters()
        {
            dashboardUiService.SetInvestigationFilter(null);
            // Restores the total across all slices, for example 3 + 5 = 8.
            InvestigationsCount = ChartModels.Sum(c => c.Count);
        }

        private void OnNextInvestigationFilter(object filterValue)
        {
            InvestigationTableFilter = filterValue;
        }

        private void OnNextReport(List<DashboardCategoryModel> report)
        {
            // Each category key is turned into a colour and a description through StatusConstant.
            // ApplyFilter later matches on that description, not on the key.
            ChartModels = report
                .Select(r => new ReportChartModel(r.Key, r.Value, StatusConstant.GetColor(r.Key), StatusConstant.GetDescription(r.Key)))
                .ToList();

            InvestigationsCount = report.Sum(r => r.Value);
        }
    }
}
