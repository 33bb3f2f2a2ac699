using Comet.Model.Models.HoursWorked;
using Comet.RestServices.Interfaces;
using Comet.UiServices.Interface;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services;

/// <summary>
/// Publishes the hours worked of the selected location and month, its monthly totals and the
/// locations whose hours are complete; a screen that subscribes late still gets the last list.
/// </summary>
public class HoursWorkedUiService : IHoursWorkedUiService
{
    #region Private Fields
    private readonly IHoursWorkedRestService hoursWorkedRestService;
    private readonly ReplaySubject<List<HoursWorkedModel>> hoursWorked = new(1);
    private readonly ReplaySubject<List<HoursWorkedChartDataModel>> totalHoursWorked = new(1);
    private readonly ReplaySubject<List<Guid>> locationsWithCompleteHoursWorked = new(1);
    #endregion

    public HoursWorkedUiService(IHoursWorkedRestService hoursWorkedRestService)
    {
        this.hoursWorkedRestService = hoursWorkedRestService;
    }

    #region Observables
    public IObservable<List<HoursWorkedModel>> HoursWorked => hoursWorked.AsObservable();
    public IObservable<List<HoursWorkedChartDataModel>> TotalHoursWorked => totalHoursWorked.AsObservable();
    public IObservable<List<Guid>> LocationsWithCompleteHoursWorked => locationsWithCompleteHoursWorked.AsObservable();
    #endregion

    public async Task LoadHoursWorked(Guid locationId, DateOnly month)
    {
        hoursWorked.OnNext(await hoursWorkedRestService.GetHoursWorkedByLocationAndMonth(locationId, month));
        totalHoursWorked.OnNext(await hoursWorkedRestService.GetTotalHoursWorkedByLocationAndMonth(locationId, month));
        // A save or delete can complete or un-complete the location, so the tree marks are reloaded too.
        await LoadLocationsWithCompleteHoursWorked(month);
    }

    public async Task LoadLocationsWithCompleteHoursWorked(DateOnly month)
    {
        locationsWithCompleteHoursWorked.OnNext(await hoursWorkedRestService.GetLocationsWithCompleteHoursWorked(month) ?? new List<Guid>());
    }

    public async Task InsertHoursWorked(HoursWorkedUpdateModel model)
    {
        await hoursWorkedRestService.InsertHoursWorked(model);
    }

    public async Task UpdateHoursWorked(Guid id, HoursWorkedUpdateModel model)
    {
        await hoursWorkedRestService.UpdateHoursWorked(id, model);
    }

    public async Task DeleteWorkedHours(Guid locationId, DateOnly month)
    {
        await hoursWorkedRestService.DeleteWorkedHours(locationId, month);
    }
}
