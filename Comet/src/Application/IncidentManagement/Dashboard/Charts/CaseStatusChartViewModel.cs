/*
 * Keeps a status chart in step with two streams from the case dashboard service. The case list
 * stream supplies the cases, which are grouped by status into chart slices and counted. The filter
 * stream picks the total and the label shown. Both subscriptions go into one CompositeDisposable,
 * so Dispose ends them together.
 */
using System.Reactive.Disposables;
using Comet.Common.Enums;
using Comet.Model.Models.Case;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.IdentityModel.Tokens;

namespace Comet.Application.IncidentManagement.Dashboard.Charts;

public class CaseStatusChartViewModel(ICaseDashboardUiService caseDashboardUiService) : ViewModelBase, IDisposable
{
    private readonly CompositeDisposable subscriptionSink = new();
    private List<CaseChartModel> chartModels;
    private List<CaseModel> cases;
    private string contentLabel;
    private bool isInitialised;
    private int totalCases;

    public List<CaseModel> Cases
    {
        get => cases;
        set => SetValue(ref cases, value, true, "Cases");
    }

    public List<CaseChartModel> ChartModels
    {
        get => chartModels;
        set => SetValue(ref chartModels, value, true, "ChartModels");
    }

    public bool IsInitialised
    {
        get => isInitialised;
        set => SetValue(ref isInitialised, value);
    }

    public int TotalCases
    {
        get => totalCases;
        set => SetValue(ref totalCases, value);
    }

    public string ContentLabel
    {
        get => contentLabel;
        set => SetValue(ref contentLabel, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void Init()
    {
        subscriptionSink.Add(caseDashboardUiService.CaseDataSubject.Subscribe(OnNextCaseList));
        subscriptionSink.Add(caseDashboardUiService.CaseFilterSubject.Subscribe(OnNextCaseFilter));
        // Starts with the unfiltered label; a null or empty filter later sets the same text again.
        ContentLabel = "All Cases";
    }

    public void SetCaseFilter(string filterValue)
    {
        caseDashboardUiService.SetCaseFilter(filterValue);
    }

    public void ClearCaseFilter()
    {
        caseDashboardUiService.SetCaseFilter(null);
        // Needs a case list to have arrived already, since Cases is read here.
        TotalCases = Cases.Count;
    }

    private void OnNextCaseList(List<CaseModel> cases)
    {
        // A null list keeps the previous cases and slices but marks the model as not initialised.
        if (cases != null)
        {
            Cases = cases;
            SetChartCaseStatus();
            TotalCases = Cases.Count;
        }

        IsInitialised = cases != null;
    }

    private void SetChartCaseStatus()
    {
        // Builds one slice per distinct status. For example, statuses Open, Open, Closed give two
        // slices with counts 2 and 1. The two null arguments are left unset for this chart.
        ChartModels = Cases.GroupBy(x => x.Status)
            .Select(xGroup => new CaseChartModel(CaseStatusEnum.GetDescription(xGroup.Key), xGroup.Count(), null, null,
                CaseStatusEnum.GetColor(xGroup.Key)))
            .ToList();
    }

    private void OnNextCaseFilter(string filterValue)
    {
        // The filter is matched against each slice's Status. A null filter, or one that matches no
        // slice, falls back to the full count. For example, a filter matching a 2-case slice out
        // of 3 cases gives 2.
        TotalCases =
            ChartModels.FirstOrDefault(x => x.Status == filterValue)?.Count ?? Cases.Count;

        SetContentLabel(filterValue);
    }

    private void SetContentLabel(string filterValue)
    {
        ContentLabel = string.IsNullOrEmpty(filterValue) ? "All Cases" : filterValue;
    }
}
