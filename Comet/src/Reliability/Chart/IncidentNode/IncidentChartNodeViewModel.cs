/*
 * Holds the event model and chart node of a single incident node and forwards its add-child and
 * edit actions to the chart UI service. Init must run before either action, since both read only
 * the fields it sets.
 */
using Comet.Model.InvestigationEvent;
using Comet.Model.Models.SidChart;
using Comet.Reliability.Services.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Reliability.Chart.IncidentNode;

public class IncidentChartNodeViewModel : ViewModelBase
{
    private readonly ISidChartUiService sidChartUiService;
    private InvestigationEventModel eventModel;
    private SidChartNodeModel nodeData;
    public IncidentChartNodeViewModel(ISidChartUiService sidChartUiService)
    {
        this.sidChartUiService = sidChartUiService;
    }
    public async Task AddChildAsync() =>
        await sidChartUiService.AddChildAsync(eventModel, nodeData);

    public async Task EditNode() =>
        await sidChartUiService.ShowEventEditor(eventModel);

    public void Init(ChartNodeData chartNodeData)
    {
        // Stays null when Data is not an InvestigationEventModel, and both service calls then
        // receive that null.
        eventModel = chartNodeData.Data as InvestigationEventModel;
        nodeData = chartNodeData.SidChartNode;
    }
}
