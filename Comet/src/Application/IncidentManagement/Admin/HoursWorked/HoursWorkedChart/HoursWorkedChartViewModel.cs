/*
 * Keeps the chart's data in step with the UI service. Init subscribes to the service's
 * TotalHoursWorked stream and adds the subscription to a CompositeDisposable. Each emitted list
 * replaces TotalHoursWorked through SetValue, and Dispose ends the subscription.
 */
using Comet.Model.Models.HoursWorked;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using System.Reactive.Disposables;
namespace Comet.Application.IncidentManagement.Admin.HoursWorked.HoursWorkedChart;

public class HoursWorkedChartViewModel : ViewModelBase, IDisposable
{
	private readonly IHoursWorkedUiService _hoursWorkedUiService;
	/// <summary>
	/// Stays null until the first list arrives from the service.
	/// </summary>
	private List<HoursWorkedChartDataModel> totalHoursWorked = null!;
	private readonly CompositeDisposable _subscriptionSink = [];

	public HoursWorkedChartViewModel(IHoursWorkedUiService hoursWorkedUiService)
	{
		_hoursWorkedUiService = hoursWorkedUiService;
	}

	public List<HoursWorkedChartDataModel> TotalHoursWorked { get => totalHoursWorked; set => SetValue(ref totalHoursWorked, value); }

	public void Dispose()
	{
		_subscriptionSink.Dispose();
	}

	public void Init()
	{
		_subscriptionSink.Add(_hoursWorkedUiService.TotalHoursWorked.Subscribe(OnNextTotalHoursWorked));
	}

	private void OnNextTotalHoursWorked(List<HoursWorkedChartDataModel> list)
	{
		TotalHoursWorked = list;
	}
}
