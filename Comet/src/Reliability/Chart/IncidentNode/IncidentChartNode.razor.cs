/*
 * Renders one incident node of the chart as a read-only investigation event tile with an overlay
 * holding an edit button and an add-child button. The node's Data is cast to
 * InvestigationEventModel for the tile. The same ChartNodeData is handed to the injected view
 * model in OnInitialized, so both click handlers act on this node. Any PropertyChanged event from
 * the view model triggers a rerender.
 */
using Comet.Model.InvestigationEvent;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SidGridText = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

namespace Comet.Reliability.Chart.IncidentNode;

public class IncidentChartNode : ComponentBase
{
    /// <summary>
    /// Added as a bare attribute to every element built here; the raw icon markup repeats the same
    /// value literally, so both places must change together.
    /// </summary>
    private const string CssScope = "b-6s45aauw76";

    [Parameter] public ChartNodeData NodeData { get; set; }
    [Inject] private IncidentChartNodeViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sid-chart-incident-node-container");
        builder.AddAttribute(2, CssScope);

        builder.OpenComponent<Comet.Application.Investigation.InvestigationEventTile.InvestigationEventTile>(3);
        builder.AddComponentParameter(4, "ReadOnlyMode", true);
        // The cast yields null when Data is any other type, and the tile then receives a null
        // Model.
        builder.AddComponentParameter(5, "Model", NodeData.Data as InvestigationEventModel);
        builder.CloseComponent();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "sid-chart-incident-node-overlay");
        builder.AddAttribute(8, CssScope);

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "sid-chart-incident-node-middle-row");
        builder.AddAttribute(11, CssScope);
        builder.OpenElement(12, "button");
        builder.AddAttribute(13, "class", "btn");
        builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.EditNode));
        builder.AddAttribute(15, "title", SidGridText.EditIncident);
        builder.AddAttribute(16, CssScope);
        builder.AddMarkupContent(17, "<i class=\"e-icons e-edit\" b-6s45aauw76></i>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(18, "button");
        builder.AddAttribute(19, "class", "btn");
        builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.AddChildAsync));
        builder.AddAttribute(21, CssScope);
        builder.AddMarkupContent(22, "<i class=\"e-icons e-circle-add\" b-6s45aauw76></i>");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // InvokeAsync runs StateHasChanged on the renderer's synchronization context, which
        // matters if the view model raises the event from outside it; the handler is attached
        // before Init so no change is missed.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        ViewModel.Init(NodeData);

        base.OnInitialized();
    }
}
