/*
 * Renders an investigation's diagram: an optional evidence bar, a toolbar and a Syncfusion diagram
 * whose nodes, connectors, tools and event handlers all come from the injected view model. Each
 * node is drawn through a template that picks a component by the type of its data. The view model
 * is initialised only after the first render, once the diagram reference exists, and every
 * PropertyChanged event from it triggers a rerender, which is how the toolbar's disabled states
 * and the evidence bar follow selection and mode changes. Disposing the component disposes the
 * view model.
 */
using Comet.Model.InvestigationEventData;
using Comet.Reliability.Chart.EventDataNode;
using Comet.Reliability.Chart.IncidentNode;
using Comet.Reliability.Chart.InvestigationChart;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Diagram;
using Syncfusion.Blazor.Navigations;
using CommonText = Comet.Resources.Common.Common;
using SidGridText = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;
using ToolbarClickEventArgs = Syncfusion.Blazor.Navigations.ClickEventArgs;

namespace Comet.Reliability.Chart.InvestigationChart;
public class InvestigationChart : ComponentBase, IDisposable
{
    /// <summary>
    /// Added as a bare attribute to each plain element so rules keyed on it match; components built
    /// here don't receive it.
    /// </summary>
    private const string CssScope = "b-7ukdtdlyw6";

    [Parameter] public Guid InvestigationId { get; set; }
    [Inject] private IJSRuntime JsRuntime { get; set; }
    [Inject] private InvestigationChartViewModel ViewModel { get; set; }
    /// <summary>
    /// Assigned by the reference capture while rendering, so it is null until the first render has
    /// completed; OnAfterRender hands it to the view model.
    /// </summary>
    public SfDiagramComponent Diagram { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The evidence bar uses sequence numbers 0 to 20 and everything after it starts at 21, so
        // numbers stay unique whether or not this block is emitted and the diff can still match
        // the rest of the tree when the mode toggles.
        if (ViewModel.IsEvidenceMode)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "evidence-controls");
            builder.AddAttribute(2, CssScope);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, CssScope);
            builder.OpenElement(5, "h6");
            builder.AddAttribute(6, "class", "evidence-selected");
            builder.AddAttribute(7, CssScope);
            // Count and label go in as three separate text frames: a count of 3 renders as 3, a
            // space, then the localized label.
            builder.AddContent(8, ViewModel.EvidenceCount);
            builder.AddContent(9, " ");
            builder.AddContent(10, SidGridText.EvidenceSelected);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<SfButton>(11);
            builder.AddComponentParameter(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ApplyEvidence));
            builder.AddComponentParameter(13, "IsPrimary", true);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(content => content.AddContent(15, CommonText.Save)));
            builder.CloseComponent();

            builder.OpenComponent<SfButton>(16);
            builder.AddComponentParameter(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.SetEvidenceModeOff));
            builder.AddComponentParameter(18, "IsPrimary", false);
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(20, CommonText.Cancel)));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "sid-chart-container");
        builder.AddAttribute(23, CssScope);

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "sid-chart-toolbar-container");
        builder.AddAttribute(26, CssScope);
        builder.OpenComponent<SfToolbar>(27);
        builder.AddAttribute(28, "ChildContent", (RenderFragment)(toolbar =>
        {
            toolbar.OpenComponent<ToolbarItems>(29);
            toolbar.AddAttribute(30, "ChildContent", (RenderFragment)RenderToolbarItems);
            toolbar.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "sid-chart-diagram-container");
        builder.AddAttribute(33, CssScope);
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, CssScope);
        builder.OpenComponent<SfDiagramComponent>(36);
        builder.AddComponentParameter(37, "Connectors", ViewModel.Connectors);
        builder.AddComponentParameter(38, "Constraints", ViewModel.DiagramConstraints);
        builder.AddComponentParameter(39, "Height", "calc(100vh - 290px)");
        builder.AddComponentParameter(40, "InteractionController", ViewModel.DiagramTool);
        builder.AddComponentParameter(41, "Nodes", ViewModel.Nodes);
        builder.AddComponentParameter(42, "SelectionSettings", ViewModel.SelectionSettings);
        // HasSelection and HasSingleSelectedNode are read only when the toolbar renders, so the
        // toolbar reflects a new selection after the next rerender, such as one triggered by
        // PropertyChanged.
        builder.AddComponentParameter(43, "PositionChanged", EventCallback.Factory.Create<PositionChangedEventArgs>(this, ViewModel.OnNodePositionChanged));
        builder.AddComponentParameter(44, "SelectionChanged", EventCallback.Factory.Create<SelectionChangedEventArgs>(this, ViewModel.OnSelectionChanged));
        // Passed as a delegate that the diagram calls with an element action and a string to
        // obtain an interaction controller.
        builder.AddComponentParameter(45, "GetCustomTool", (Func<DiagramElementAction, string, InteractionControllerBase>)ViewModel.GetCustomTool);
        builder.AddAttribute(46, "ChildContent", (RenderFragment)RenderDiagramSettings);
        // Runs once the renderer has created the diagram, storing the instance for OnAfterRender.
        builder.AddComponentReferenceCapture(47, value => Diagram = (SfDiagramComponent)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderToolbarItems(RenderTreeBuilder items)
    {
        // Each button takes five sequence numbers from its base, six when Disabled is given, so
        // bases are spaced by ten to keep the ranges apart; separators use their base and the next
        // number.
        AddToolbarButton(items, 0, "e-icons e-mouse-pointer", SidGridText.SwitchPointerTool,
            EventCallback.Factory.Create<ToolbarClickEventArgs>(this, ViewModel.OnPointerClick));
        AddToolbarButton(items, 10, "e-icons e-pan-2", SidGridText.SwitchPanTool,
            EventCallback.Factory.Create<ToolbarClickEventArgs>(this, ViewModel.OnPanClick));
        AddToolbarSeparator(items, 20);
        AddToolbarButton(items, 30, "e-icons e-zoom-to-fit", SidGridText.FitWindow,
            EventCallback.Factory.Create<ToolbarClickEventArgs>(this, ViewModel.OnFitToPageClick));
        AddToolbarButton(items, 40, "e-icons e-bring-to-view", SidGridText.BringSelectedNodeView,
            EventCallback.Factory.Create<ToolbarClickEventArgs>(this, ViewModel.OnBringIntoViewClick), !ViewModel.HasSelection);
        AddToolbarButton(items, 50, "e-icons e-bring-to-center", SidGridText.BringSelectedNodeCentre,
            EventCallback.Factory.Create<ToolbarClickEventArgs>(this, ViewModel.OnBringIntoCenterClick), !ViewModel.HasSelection);
        AddToolbarButton(items, 60, "e-icons e-zoom-in-2", SidGridText.ZoomIn,
            EventCallback.Factory.Create<ToolbarClickEventArgs>(this, ViewModel.OnZoomInClick));
        AddToolbarButton(items, 70, "e-icons e-zoom-out-2", SidGridText.ZoomOut,
            EventCallback.Factory.Create<ToolbarClickEventArgs>(this, ViewModel.OnZoomOutClick));
        AddToolbarSeparator(items, 80);
        AddToolbarButton(items, 90, "e-icons e-user-defined", SidGridText.CentreDescendants,
            EventCallback.Factory.Create<ToolbarClickEventArgs>(this, ViewModel.AlignBranch), !ViewModel.HasSingleSelectedNode);
        AddToolbarButton(items, 100, "e-icons e-arrow-left-2", SidGridText.ShuffleSelectedNode,
            EventCallback.Factory.Create<ToolbarClickEventArgs>(this, ViewModel.ShuffleLeft), !ViewModel.HasSelection);
        AddToolbarButton(items, 110, "e-icons e-arrow-right", SidGridText.ShuffleSelectedNodeRight,
            EventCallback.Factory.Create<ToolbarClickEventArgs>(this, ViewModel.ShuffleRight), !ViewModel.HasSelection);
    }

    private static void AddToolbarButton(RenderTreeBuilder builder, int sequence, string icon, string tooltip,
        EventCallback<ToolbarClickEventArgs> onClick, bool? disabled = null)
    {
        builder.OpenComponent<ToolbarItem>(sequence);
        builder.AddComponentParameter(sequence + 1, "CssClass", "toolbar-button");
        builder.AddComponentParameter(sequence + 2, "OnClick", onClick);
        builder.AddComponentParameter(sequence + 3, "PrefixIcon", icon);
        builder.AddComponentParameter(sequence + 4, "TooltipText", tooltip);
        // Disabled is added only when a value is supplied, otherwise the toolbar item keeps its
        // own default.
        if (disabled.HasValue)
            builder.AddComponentParameter(sequence + 5, "Disabled", disabled.Value);
        builder.CloseComponent();
    }

    private static void AddToolbarSeparator(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenComponent<ToolbarItem>(sequence);
        builder.AddComponentParameter(sequence + 1, "Type", Syncfusion.Blazor.Navigations.ItemType.Separator);
        builder.CloseComponent();
    }

    private void RenderDiagramSettings(RenderTreeBuilder settings)
    {
        settings.OpenComponent<Syncfusion.Blazor.Diagram.ScrollSettings>(0);
        // Starts the diagram at 75 percent zoom.
        settings.AddComponentParameter(1, "CurrentZoom", 0.75);
        settings.CloseComponent();

        settings.OpenComponent<Syncfusion.Blazor.Diagram.SnapSettings>(2);
        // Clears every snap constraint for the diagram.
        settings.AddComponentParameter(3, "Constraints", SnapConstraints.None);
        settings.CloseComponent();

        settings.OpenComponent<DiagramTemplates>(4);
        // Called for each node; both node components get data only when the node's Data is a
        // ChartNodeData, since the as cast yields null otherwise.
        settings.AddAttribute(5, "NodeTemplate", (RenderFragment<Node>)(context => template =>
        {
            var nodeData = context.Data as ChartNodeData;
            // Nodes carrying an InvestigationEventDataModel get EventDataChartNode and every other
            // node falls through to IncidentChartNode; the two branches use distinct sequence
            // numbers so the diff treats them as different components.
            if (nodeData?.Data is InvestigationEventDataModel)
            {
                template.OpenComponent<EventDataChartNode>(0);
                template.AddComponentParameter(1, "NodeData", nodeData);
                template.CloseComponent();
                return;
            }

            template.OpenComponent<IncidentChartNode>(2);
            template.AddComponentParameter(3, "NodeData", nodeData);
            template.CloseComponent();
        }));
        settings.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // Each view model change schedules a rerender on the renderer's context through
        // InvokeAsync.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };
    }

    public void Dispose()
    {
        // The component disposes the injected view model itself, so the view model's use ends
        // together with this component.
        ViewModel.Dispose();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        // Init runs once, after the first render, because Diagram is assigned only by the
        // reference capture during that render; calling it from OnInitialized would pass null.
        if (firstRender)
            ViewModel.Init(InvestigationId, Diagram);

    }

}
