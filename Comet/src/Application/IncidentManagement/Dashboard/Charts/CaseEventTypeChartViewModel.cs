/*
 * Turns the shared case list into incident-type chart slices and tracks the total and label for
 * the current filter. Init subscribes to the dashboard service's case-list and filter streams, and
 * Dispose ends both through one CompositeDisposable. SetCaseFilter only forwards the value to the
 * service. TotalCases and ContentLabel change only when the filter stream emits or a case list
 * arrives.
 */
using Comet.Common.Constants;
using Comet.Model.Models.Case;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.IdentityModel.Tokens;
using System.Reactive.Disposables;

namespace Comet.Application.IncidentManagement.Dashboard.Charts
{
    public class CaseEventTypeChartViewModel : ViewModelBase, IDisposable
    {
        private readonly ICaseDashboardUiService caseDashboardUiService;
        /// <summary>
        /// Collects both stream subscriptions so Dispose ends them together.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();
        private bool isLoadingData;
        private List<CaseChartModel> chartModels;
        private List<CaseModel> cases;

        private int totalCases;
        private string contentLabel;

        public CaseEventTypeChartViewModel(ICaseDashboardUiService caseDashboardUiService)
        {
            this.caseDashboardUiService = caseDashboardUiService;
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

        public bool IsLoadingData
        {
            get => this.isLoadingData;
            set => this.SetValue(ref this.isLoadingData, value);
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

        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }

        /// <summary>
        /// Subscribing before the loading check means a list delivered synchronously during
        /// Subscribe already makes Cases non-null. The case-list stream goes first because the
        /// filter handler reads ChartModels and Cases, which only the case-list handler fills.
        /// </summary>
        public void Init()
        {
            this.subscriptionSink.Add(this.caseDashboardUiService.CaseDataSubject.Subscribe(this.OnNextCaseList));
            this.subscriptionSink.Add(this.caseDashboardUiService.CaseFilterSubject.Subscribe(this.OnNextCaseFilter));
            this.ContentLabel = "All Cases";
            // Assigns through the property, so a change notification is raised for the initial
            // loading state.
            this.IsLoadingData = this.Cases == null;
        }

        public void SetCaseFilter(string filterValue)
        {
            this.caseDashboardUiService.SetCaseFilter(filterValue);
        }

        /// <summary>
        /// Requires a case list to have arrived, since Cases.Count is read directly.
        /// </summary>
        public void ClearCaseFilter()
        {
            this.caseDashboardUiService.SetCaseFilter(null);
            this.TotalCases = this.Cases.Count;
        }

        /// <summary>
        /// Null emissions are ignored, so the previous data and the loading flag stay as they were.
        /// </summary>
        private void OnNextCaseList(List<CaseModel> cases)
        {
            if (cases != null)
            {
                this.Cases = cases;
                this.SetChartCaseEventType();
                this.TotalCases = this.Cases.Count;
                this.IsLoadingData = false;
            }
        }

        private void OnNextCaseFilter(string filterValue)
        {
            // Example: with three cases of type A and two of type B, a filter matching the A slice
            // gives 3, while null or an unmatched value falls back to 5.
            this.TotalCases = this.ChartModels.FirstOrDefault(x => x.IncidentType == filterValue)?.Count ?? this.Cases.Count;
            this.SetContentLabel(filterValue);
        }

        private void SetChartCaseEventType()
        {
            // Slice keys are the incident type's ToString, which the filter must match exactly.
            this.ChartModels = this.Cases
                .GroupBy(x => x.IncidentType)
                .Select(xGroup =>
                    new CaseChartModel(
                        xGroup.Key.ToString(),
                        xGroup.Count(),
                        null,
                        IncidentTypeConstant.GetDescription(xGroup.Key),
                        IncidentTypeConstant.GetColour(xGroup.Key)))
                .ToList();
        }

        private void SetContentLabel(string filterValue)
        {
            // The label shows the raw filter value rather than a description; null or empty gives
            // All Cases.
            this.ContentLabel = string.IsNullOrEmpty(filterValue) ? "All Cases" : filterValue;
        }
    }
}
