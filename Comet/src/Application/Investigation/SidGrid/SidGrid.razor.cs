/*
 * Builds the page's render tree by hand, as a wrapper div holding three sections in order. The
 * overview map appears only for grid-type investigations, and only after the container reference
 * is known. The toolbar has the tasks, barriers and changes buttons plus a factor-to-tile counter.
 * Below it comes the reliability chart or the events view, chosen by SidType. All values come from
 * the view model. The events view reports its container back through a callback, and that is what
 * lets the map appear on a later render. Each section keeps its own fixed sequence numbers (0s,
 * 10s, 20s–40s, 50s), so the renderer can match frames between renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using EventsView = Comet.Application.Investigation.InvestigationEvents.InvestigationEvents;
using OverviewMapView = Comet.Application.Investigation.SidGrid.SidGridOverviewMap.SidGridOverviewMap;
using ReliabilityChartView = Comet.Reliability.Chart.InvestigationChart.InvestigationChart;
using SidGridResources = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

namespace Comet.Application.Investigation.SidGrid;

public partial class SidGrid
{
    #region Properties and Members

    /// <summary>
    /// Added as a valueless attribute to every element this code emits directly, including raw
    /// markup, so that the isolated CSS selectors match. It must equal the scope identifier that
    /// the component's stylesheet is rewritten with.
    /// </summary>
    private const string ScopeAttribute = "b-ltkrkfmh9e";

    /// <summary>
    /// When SidType equals this value the overview map is rendered. The events view also gets this
    /// value, along with every other value except ChartSidType.
    /// </summary>
    private const string GridSidType = "GRD";

    /// <summary>
    /// When SidType equals this value the reliability chart replaces the events view.
    /// </summary>
    private const string ChartSidType = "CRT";

    private const string ToolbarButtonCss = "e-link sid-grid-toolbar-btn";

    /// <summary>
    /// A relative path to images served from this library's static web assets; image names are
    /// appended to it directly.
    /// </summary>
    private const string ImageFolder = "_content/Comet.Application/images/";

    #endregion

    #region Protected Methods

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sid-grid");
        builder.AddAttribute(2, ScopeAttribute);

        RenderOverviewMap(builder);
        RenderToolbar(builder);
        RenderInvestigationContent(builder);

        builder.CloseElement();
    }

    #endregion

    #region Private Methods

    private void RenderOverviewMap(RenderTreeBuilder builder)
    {
        // The container Id stays empty until the events view calls back. The first render
        // therefore skips the map. The callback's EventCallback re-renders this component, and the
        // map shows from then on.
        if (ViewModel.SidType != GridSidType || string.IsNullOrEmpty(SidGridContainerRef.Id))
        {
            return;
        }

        // With the companion shown, the map container gets the extra "lift" class. Otherwise it is
        // an empty string, which leaves a harmless trailing space in the class list.
        var liftClass = ViewModel.CometCompanionShown ? "lift" : "";

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "sid-grid-map-container " + liftClass);
        builder.AddAttribute(12, ScopeAttribute);
        builder.OpenComponent<OverviewMapView>(13);
        builder.AddComponentParameter(14, "InvestigationId", InvestigationId);
        builder.AddComponentParameter(15, "SidGridContainerRef", SidGridContainerRef);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void RenderToolbar(RenderTreeBuilder builder)
    {
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "sid-grid-toolbar");
        builder.AddAttribute(22, ScopeAttribute);

        // The buttons and counter are hidden in evidence mode and until an investigation has
        // supplied a barrier icon name. The toolbar div itself is always emitted, so the layout
        // keeps its slot.
        if (!ViewModel.EvidenceMode && !string.IsNullOrEmpty(ViewModel.BarrierIconName))
        {
            builder.OpenComponent<SfButton>(23);
            // Created with this component as receiver, so the page re-renders after the modal task
            // completes.
            builder.AddComponentParameter(24, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowTasksModalAsync));
            builder.AddComponentParameter(25, "CssClass", ToolbarButtonCss);
            // ChildContent is passed as a RenderFragment method group. That fragment renders
            // inside the button with its own sequence numbering.
            builder.AddAttribute(26, "ChildContent", (RenderFragment)RenderTasksButtonContent);
            builder.CloseComponent();

            // Literal whitespace between the inline buttons keeps the spacing a markup template
            // would produce.
            builder.AddMarkupContent(27, "\r\n            ");

            builder.OpenComponent<SfButton>(28);
            builder.AddComponentParameter(29, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowBarriersModalAsync));
            builder.AddComponentParameter(30, "CssClass", ToolbarButtonCss);
            builder.AddAttribute(31, "ChildContent", (RenderFragment)RenderBarriersButtonContent);
            builder.CloseComponent();

            builder.AddMarkupContent(32, "\r\n            ");

            builder.OpenComponent<SfButton>(33);
            builder.AddComponentParameter(34, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowChangesModalAsync));
            builder.AddComponentParameter(35, "CssClass", ToolbarButtonCss);
            builder.AddAttribute(36, "ChildContent", (RenderFragment)RenderChangesButtonContent);
            builder.CloseComponent();

            builder.OpenElement(37, "span");
            builder.AddAttribute(38, "class", "ml-auto");
            builder.AddAttribute(39, ScopeAttribute);
            // The markup string is inserted unparsed, so the scope attribute is written into it
            // textually.
            builder.AddMarkupContent(40,
                $"<img src=\"{ImageFolder}comet-factor.png\" class=\"mr-2\" height=\"24\" {ScopeAttribute}>");
            // With NoCometFactors 5 and NoTiles 10 the span reads "5 of 10", using the localized
            // word from the resources.
            builder.AddContent(41, ViewModel.NoCometFactors);
            builder.AddContent(42, " ");
            builder.AddContent(43, SidGridResources.of);
            builder.AddContent(44, " ");
            builder.AddContent(45, ViewModel.NoTiles);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private void RenderInvestigationContent(RenderTreeBuilder builder)
    {
        // Nothing renders below the toolbar until the view model has accepted an investigation
        // with the routed id.
        if (!ViewModel.HasInvestigation)
        {
            return;
        }

        if (ViewModel.SidType == ChartSidType)
        {
            builder.OpenComponent<ReliabilityChartView>(50);
            builder.AddComponentParameter(51, "InvestigationId", InvestigationId);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<EventsView>(52);
            builder.AddComponentParameter(53, "SidGridContainerCallback",
                EventCallback.Factory.Create<ElementReference>(this, OnSidGridContainerRefChanged));
            builder.AddComponentParameter(54, "InvestigationId", InvestigationId);
            builder.CloseComponent();
        }
    }

    private void RenderTasksButtonContent(RenderTreeBuilder builder)
    {
        // The sequence numbers restart at 0 because this fragment is rendered by the button
        // component, not in this component's sequence.
        builder.AddMarkupContent(0,
            $"<span class=\"far fa-thumbtack primary-text\" {ScopeAttribute}></span>\r\n                ");
        builder.AddContent(1, SidGridResources.Tasks);
        builder.AddMarkupContent(2, "\r\n                ");
        RenderCountBadge(builder, ViewModel.NoTasks);
    }

    private void RenderBarriersButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "img");
        // For an icon name "name" the source becomes the image folder path followed by
        // "name-outline.png".
        builder.AddAttribute(1, "src", ImageFolder + ViewModel.BarrierIconName + "-outline.png");
        builder.AddAttribute(2, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(3, "\r\n                ");
        builder.AddContent(4, ViewModel.BarrierButtonLabel);
        builder.AddMarkupContent(5, "\r\n                ");
        RenderCountBadge(builder, ViewModel.NoBarriers);
    }

    private void RenderChangesButtonContent(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, $"<img src=\"{ImageFolder}ch-outline.png\" {ScopeAttribute}>\r\n                ");
        builder.AddContent(1, SidGridResources.Changes);
        builder.AddMarkupContent(2, "\r\n                ");
        RenderCountBadge(builder, ViewModel.NoChanges);
    }

    /// <summary>
    /// Uses sequence numbers in the 100s so they stay distinct from the 0–5 of each calling
    /// fragment.
    /// </summary>
    private static void RenderCountBadge(RenderTreeBuilder builder, int count)
    {
        builder.OpenElement(100, "span");
        builder.AddAttribute(101, "class", "count-badge");
        builder.AddAttribute(102, ScopeAttribute);
        builder.AddContent(103, count);
        builder.CloseElement();
    }

    #endregion
}
