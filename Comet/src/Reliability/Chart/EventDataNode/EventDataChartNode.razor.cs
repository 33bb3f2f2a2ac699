/*
 * Renders a chart node that shows an event data item as a read-only tile and, outside evidence
 * mode, an overlay of buttons for the node's actions. The injected view model is initialized with
 * NodeData, decides evidence mode and carries out each action, and its property changes trigger a
 * re-render.
 */
using System;
using Comet.Model.InvestigationEventData;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SidGridText = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

namespace Comet.Reliability.Chart.EventDataNode;

/// <summary>
/// Chart node for one event data item: the read-only tile with the node's actions over it. The
/// actions are hidden while evidence is being selected.
/// </summary>
public class EventDataChartNode : ComponentBase, IDisposable
{
    /// <summary>
    /// NodeData must be non-null: the render and Init both dereference it.
    /// </summary>
    [Parameter] public ChartNodeData NodeData { get; set; }
    /// <summary>
    /// Injected, and disposed together with this component in Dispose.
    /// </summary>
    [Inject] private EventDataChartNodeViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sid-chart-event-data-node-container");

        builder.OpenComponent<Comet.Application.Investigation.InvestigationEventDataTile.InvestigationEventDataTile>(2);
        builder.AddComponentParameter(3, "ReadOnlyMode", true);
        // NodeData.Data is passed with as, so data of any other type reaches the tile as null.
        builder.AddComponentParameter(4, "Model", NodeData.Data as InvestigationEventDataModel);
        builder.CloseComponent();

        if (!ViewModel.IsEvidenceMode)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "sid-chart-event-data-node-overlay");
            // Each button uses six sequence numbers from its start, so 10 takes 10 to 15; starting
            // ten apart keeps every button's frames distinct and clear of 0 to 6.
            AddButton(builder, 10, SidGridText.AddNewParent, "e-icons e-arrow-up", ViewModel.AddParent);
            AddButton(builder, 20, SidGridText.AddSiblingLeft, "e-icons e-arrow-left", ViewModel.AddSiblingToLeft);
            AddButton(builder, 30, SidGridText.EditSupportingData, "e-icons e-edit", ViewModel.EditNode);
            AddButton(builder, 40, SidGridText.AddSiblingRight, "e-icons e-arrow-right", ViewModel.AddSiblingToRight);
            AddButton(builder, 50, SidGridText.AddChild, "e-icons e-circle-add", ViewModel.AddChild);
            AddButton(builder, 60, SidGridText.AddConstraint, "e-icons e-link", ViewModel.AddConstraint);
            AddButton(builder, 70, SidGridText.ChangeParent, "e-icons e-change-parent", ViewModel.ChangeParent);
            AddButton(builder, 80, SidGridText.DeleteSupportingData, "e-icons e-trash", ViewModel.DeleteNode);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private void AddButton(RenderTreeBuilder builder, int sequence, string title, string iconCss, Func<System.Threading.Tasks.Task> action)
    {
        builder.OpenElement(sequence, "button");
        builder.AddAttribute(sequence + 1, "class", "btn");
        builder.AddAttribute(sequence + 2, "title", title);
        // Creating the callback with this as receiver makes the component re-render after the
        // action's task finishes.
        builder.AddAttribute(sequence + 3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, action));
        builder.OpenElement(sequence + 4, "i");
        builder.AddAttribute(sequence + 5, "class", iconCss);
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // Subscribed before Init so changes raised while initializing also re-render; InvokeAsync
        // moves the update onto the renderer's context, as the event may fire from elsewhere.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        ViewModel.Init(NodeData);

        base.OnInitialized();
    }

    public void Dispose()
    {
        ViewModel.Dispose();
    }
}
