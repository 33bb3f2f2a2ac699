/*
 * Groups the shared case list by case type into chart slices and keeps the case total and label in
 * step with the dashboard filter. Init connects the service's case-list and filter streams to
 * OnNextCaseList and OnNextCaseFilter, and Dispose drops both through the CompositeDisposable.
 * Filtering and clearing both read Cases and the slices built from it, so a case list must arrive
 * first.
 */
using Comet.Common.Constants;
using Comet.Services.Interface;
using Comet.Model.Models.Case;
using Comet.Shared.Abstractions;
using Microsoft.IdentityModel.Tokens;
using System.Reactive.Disposables;

namespace Comet.Application.IncidentManagement.Dashboard.Charts
{
    public class CaseReportTypeChartViewModel : ViewModelBase, IDisposable
    {
        private readonly ICaseDashboardUiService dashboardUiService;
        /// <summary>
        /// Owns both subscriptions so one Dispose call ends them.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        private List<CaseModel> cases;
        private List<CaseChartModel> chartModels;
        private int totalCases;
        private string contentLabel;
        private bool isLoadingData;

        public CaseReportTypeChartViewModel(ICaseDashboardUiService dashboarduiService)
        {
            this.dashboardUiService = dashboarduiService;
        }

        public List<CaseModel> Cases
        {
            get => this.cases;
            set => this.SetValue(ref this.cases, value);
        }

        public List<CaseChartModel> ChartModels
        {
            get => this.chartModels;
            set => this.SetValue(ref this.chartModels, value);
        }

        public int TotalCases
        {
            get => this.totalCases;
            set => this.SetValue(ref this.totalCases, value);
        }

        public string ContentLabel
        {
            get => this.contentLabel;
            set => this.SetValue(ref this.contentLabel, value);
        }

        public bool IsLoadingData
        {
            get => this.isLoadingData;
            set => this.SetValue(ref this.isLoadingData, value);
        }

        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }

        /// <summary>
        /// Subscriptions come before the loading check, so data delivered during Subscribe is
        /// already counted. Case data is subscribed before the filter because the filter handler
        /// depends on ChartModels.
        /// </summary>
        public void Init()
        {
            this.subscriptionSink.Add(this.dashboardUiService.CaseDataSubject.Subscribe(this.OnNextCaseList));
            this.subscriptionSink.Add(this.dashboardUiService.CaseFilterSubject.Subscribe(this.OnNextCaseFilter));
            this.ContentLabel = "All Cases";
            // Set through the property so a property change is raised.
            this.IsLoadingData = this.Cases == null;
        }

        public void SetCaseFilter(string filterValue)
        {
            this.dashboardUiService.SetCaseFilter(filterValue);
        }

        /// <summary>
        /// The total is reset to every case here, so it does not depend on how the filter stream
        /// treats null.
        /// </summary>
        public void ClearCaseFilter()
        {
            this.dashboardUiService.SetCaseFilter(null);
            this.TotalCases = this.Cases.Count;
        }

        /// <summary>
        /// A null emission is skipped, so IsLoadingData stays true until a real list arrives.
        /// </summary>
        private void OnNextCaseList(List<CaseModel> cases)
        {
            if (cases != null)
            {
                this.Cases = cases;
                this.SetChartCaseReportType();
                this.TotalCases = this.Cases.Count;
                this.IsLoadingData = false;
            }
        }

        private void OnNextCaseFilter(string filterValue)
        {
            // Compares the filter with each slice's CaseType string; with types X, X and Y, a
            // filter matching X gives 2, and no match gives 3.
            this.TotalCases = this.ChartModels.FirstOrDefault(x => x.CaseType == filterValue)?.Count ?? this.Cases.Count;
            this.SetContentLabel(filterValue);
        }

        /// <summary>
        /// Each slice key is the case type's ToString, so filter values must use that exact form to
        /// select a slice.
        /// </summary>
        private void SetChartCaseReportType()
        {
            // The description is passed for both text arguments of the chart model.
            this.ChartModels = this.Cases
                .GroupBy(x => x.CaseType)
                .Select(xGroup =>
                new CaseChartModel(
                    xGroup.Key.ToString(),
                    xGroup.Count(),
                    CaseTypeConstants.GetDescription(xGroup.Key),
                    CaseTypeConstants.GetDescription(xGroup.Key),
                    CaseTypeConstants.GetColour(xGroup.Key)))
                .ToList();
        }

        private void SetContentLabel(string filterValue)
        {
            // Empty and null filters both reset the label to All Cases.
            this.ContentLabel = string.IsNullOrEmpty(filterValue) ? "All Cases" : filterValue;
        }
    }
}
