/*
 * Filters statistics asynchronously from a filter model and publishes the data through
 * FilteredData. IsFilterCollapsed publishes the panel state that SetFilterCollapsed sets.
 */
using Comet.Model.Report;
using Comet.Shared.Abstractions;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces;

public interface IAssuredStatisticsUiService : IUiService
{
    IObservable<AssuredStatisticsDataModel> FilteredData { get; }
    IObservable<bool> IsFilterCollapsed { get; }
    Task ApplyFilter(AssuredStatisticsFilterModel filter);
    void SetFilterCollapsed(bool isCollapsed);
}
