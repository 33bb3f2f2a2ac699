/*
 * Fetches assured statistics for a filter from the REST service, narrows the returned findings and
 * actions locally, and publishes the result on a replay stream. A separate stream carries the
 * filter panel's collapsed flag. Each stream keeps one value, so a component that subscribes late
 * still gets the latest data and collapse state.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.Report;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Services;

public class AssuredStatisticsUiService : IAssuredStatisticsUiService, IUiService
{
    private readonly IAssuredStatisticsFilterRestService assuredStatisticsFilterRestService;

    /// <summary>
    /// Buffer size 1 keeps only the most recent value to replay to new subscribers.
    /// </summary>
    private readonly ReplaySubject<AssuredStatisticsDataModel> filteredDataSubject = new(1);
    private readonly ReplaySubject<bool> isFilterCollapsedSubject = new(1);

    public AssuredStatisticsUiService(IAssuredStatisticsFilterRestService assuredStatisticsFilterRestService)
    {
        this.assuredStatisticsFilterRestService = assuredStatisticsFilterRestService;
    }

    public IObservable<AssuredStatisticsDataModel> FilteredData => filteredDataSubject.AsObservable();

    public IObservable<bool> IsFilterCollapsed => isFilterCollapsedSubject.AsObservable();

    public async Task ApplyFilter(AssuredStatisticsFilterModel filter)
    {
        AssuredStatisticsDataModel response = await assuredStatisticsFilterRestService.PostAsync(filter);
        // Copies the filter's ResetChartFilters flag onto the response so subscribers receive it
        // with the data.
        response.ResetChartFilters = filter.ResetChartFilters;

        // Narrowing happens after the server call. With a non-conformance value set, only findings
        // whose ScoreNonConformance equals it remain; with none, every returned finding is kept.
        if (filter.AuditFindingNonConformance.HasValue)
        {
            response.Findings =
                response.Findings.Where(x => x.ScoreNonConformance == filter.AuditFindingNonConformance).ToList();
        }

        if (filter.InvestigationActionStatus != null)
        {
            response.Actions =
                response.Actions.Where(x => x.DisplayStatus == filter.InvestigationActionStatus).ToList();
        }

        filteredDataSubject.OnNext(response);
    }

    public void SetFilterCollapsed(bool isCollapsed)
    {
        isFilterCollapsedSubject.OnNext(isCollapsed);
    }
}
