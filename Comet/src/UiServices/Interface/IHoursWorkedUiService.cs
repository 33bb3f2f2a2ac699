using Comet.Model.Models.HoursWorked;
using Comet.Shared.Abstractions;

namespace Comet.UiServices.Interface;

/// <summary>
/// Hours worked per location and month for the admin page; each load publishes to its stream.
/// </summary>
public interface IHoursWorkedUiService : IUiService
{
    IObservable<List<HoursWorkedModel>> HoursWorked { get; }

    IObservable<List<HoursWorkedChartDataModel>> TotalHoursWorked { get; }

    IObservable<List<Guid>> LocationsWithCompleteHoursWorked { get; }

    /// <summary>
    /// Loads the hours of the location (this month and the one before) and its monthly totals.
    /// </summary>
    Task LoadHoursWorked(Guid locationId, DateOnly month);

    Task LoadLocationsWithCompleteHoursWorked(DateOnly month);

    Task InsertHoursWorked(HoursWorkedUpdateModel model);

    Task UpdateHoursWorked(Guid id, HoursWorkedUpdateModel model);

    Task DeleteWorkedHours(Guid locationId, DateOnly month);
}
