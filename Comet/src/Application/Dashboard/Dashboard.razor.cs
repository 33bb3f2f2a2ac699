/*
 * Renders the investigation dashboard page from an injected DashboardViewModel: a status ring
 * chart with a clear-filters button, a card of upcoming actions and tasks, a loading spinner and a
 * tab set of investigation tables. Chart point clicks and the clear button call into the view
 * model. The view model's PropertyChanged event makes the component re-render. Every value drawn
 * (count, chart data, loading flag, role flags) is read from the view model during each render.
 * Initialization subscribes to that event before awaiting InitAsync, and Dispose disposes the view
 * model.
 */
using Comet.Application.Dashboard.InvestigationTable;
using Comet.Application.Dashboard.UnassignedInvestigationsTable;
using Comet.Common;
using Comet.Shared;
using Comet.Shared.Components.ActionsTablePaged;
using Comet.Utility;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Charts;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Spinner;
using DashboardText = Comet.Resources.InvestigateModule.Dashboard.Dashboard;

namespace Comet.Application.Dashboard;

/// <summary>
/// The page is routed at /investigate and drawn inside MainLayout.
/// </summary>
[HasInvestigationPermissions]
[Layout(typeof(MainLayout))]
[Route("/investigate")]
public class Dashboard : ComponentBase, IDisposable
{
    /// <summary>
    /// Added as a valueless attribute to every plain HTML element this component opens, so styles
    /// keyed on that attribute reach them; Syncfusion components opened here do not get it.
    /// </summary>
    private const string CssScope = "b-vswzqu0v5z";

    /// <summary>
    /// Resolved from dependency injection; all data and flags the page shows come from this object.
    /// </summary>
    [Inject]
    private DashboardViewModel ViewModel { get; set; }

    /// <summary>
    /// Builds the tree by hand: an outer scrolling div holding a row of two columns (chart card,
    /// upcoming card), then a py-4 block with the spinner and the investigation tabs. Sequence
    /// numbers are fixed literals so the diff can match frames between renders; gaps in the
    /// numbering are harmless, but each number must stay tied to one source position.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "content-scrolling-container");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row");
        builder.AddAttribute(5, CssScope);

        // In Progress vs Complete chart
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-md-4");
        builder.AddAttribute(8, CssScope);
        builder.OpenComponent<SfCard>(9);
        // Card content is passed as RenderFragment lambdas; each lambda gets its own builder
        // (card, header, content...) and runs when the child component renders.
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardHeader>(11);
            card.AddComponentParameter(12, "Title", DashboardText.InvestigationStatus);
            card.AddAttribute(13, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<SfButton>(14);
                header.AddComponentParameter(15, "IsPrimary", true);
                header.AddComponentParameter(16, "CssClass", "filter-button pull-left mr-1");
                // Creating the callback with this as receiver makes Blazor re-render the dashboard
                // after ClearFilters runs.
                header.AddComponentParameter(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ClearFilters));
                header.AddAttribute(18, "ChildContent", (RenderFragment)(button => button.AddContent(19, DashboardText.ClearFilters)));
                header.CloseComponent();
            }));
            card.CloseComponent();

            card.OpenComponent<CardContent>(21);
            card.AddAttribute(22, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<SfAccumulationChart>(23);
                content.AddAttribute(24, "ChildContent", (RenderFragment)(chart =>
                {
                    chart.OpenComponent<AccumulationChartEvents>(25);
                    // A plain Action is not an EventCallback, so this delegate does not re-render
                    // the dashboard by itself; the refresh after a point click comes through the
                    // PropertyChanged handler set up in OnInitializedAsync.
                    chart.AddComponentParameter(26, "OnPointClick", new Action<AccumulationPointEventArgs>(ViewModel.ApplyFilter));
                    chart.CloseComponent();

                    chart.OpenComponent<AccumulationChartAnnotations>(28);
                    chart.AddAttribute(29, "ChildContent", (RenderFragment)(annotations =>
                    {
                        annotations.OpenComponent<AccumulationChartAnnotation>(30);
                        // The annotation is placed in the middle of the series region, so the
                        // label and count sit inside the ring drawn by the series below.
                        annotations.AddComponentParameter(31, "X", "50%");
                        annotations.AddComponentParameter(32, "Y", "50%");
                        annotations.AddComponentParameter(33, "CoordinateUnits", Units.Pixel);
                        annotations.AddComponentParameter(34, "Region", Regions.Series);
                        annotations.AddAttribute(35, "ContentTemplate", (RenderFragment)(annotation =>
                        {
                            annotation.OpenElement(36, "div");
                            annotation.AddAttribute(37, "class", "text-center");
                            annotation.AddAttribute(38, CssScope);
                            annotation.AddContent(39, DashboardText.Investigations);
                            annotation.OpenElement(41, "h2");
                            annotation.AddAttribute(42, CssScope);
                            // The count is read on every render, so it follows the view model
                            // after each PropertyChanged.
                            annotation.AddContent(43, ViewModel.InvestigationsCount);
                            annotation.CloseElement();
                            annotation.CloseElement();
                        }));
                        annotations.CloseComponent();
                    }));
                    chart.CloseComponent();

                    chart.OpenComponent<AccumulationChartLegendSettings>(45);
                    chart.AddComponentParameter(46, "Visible", true);
                    chart.AddComponentParameter(47, "Position", LegendPosition.Bottom);
                    // Legend clicks do not hide points, so the legend is display only and
                    // filtering happens through point clicks.
                    chart.AddComponentParameter(48, "ToggleVisibility", false);
                    chart.CloseComponent();

                    chart.OpenComponent<AccumulationChartTooltipSettings>(50);
                    chart.AddComponentParameter(51, "Enable", false);
                    chart.CloseComponent();

                    chart.OpenComponent<AccumulationChartSeriesCollection>(53);
                    chart.AddAttribute(54, "ChildContent", (RenderFragment)(seriesCollection =>
                    {
                        seriesCollection.OpenComponent<AccumulationChartSeries>(55);
                        // XName, YName and PointColorMapping are property names looked up by
                        // string on each ChartModels item, so those items must expose Description,
                        // Count and Colour; renaming those properties needs a matching change
                        // here.
                        seriesCollection.AddComponentParameter(56, "DataSource", ViewModel.ChartModels);
                        seriesCollection.AddComponentParameter(57, "XName", "Description");
                        seriesCollection.AddComponentParameter(58, "YName", "Count");
                        seriesCollection.AddComponentParameter(59, "PointColorMapping", "Colour");
                        seriesCollection.AddComponentParameter(60, "Radius", "80%");
                        // Setting an inner radius turns the pie into a ring, leaving the center
                        // free for the annotation.
                        seriesCollection.AddComponentParameter(61, "InnerRadius", "90%");
                        seriesCollection.AddComponentParameter(62, "Explode", false);
                        seriesCollection.CloseComponent();
                    }));
                    chart.CloseComponent();
                }));
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // Upcoming actions and tasks tables
        builder.OpenElement(64, "div");
        builder.AddAttribute(65, "class", "col-md-8");
        builder.AddAttribute(66, CssScope);
        builder.OpenComponent<SfCard>(67);
        builder.AddComponentParameter(68, "CssClass", "h-100 d-block");
        builder.AddAttribute(69, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardContent>(70);
            card.AddAttribute(71, "ChildContent", (RenderFragment)(content =>
            {
                // Checked on each render: when enabled, the card holds two tabs (actions, tasks);
                // otherwise it shows a header and the tasks table alone. The else branch uses its
                // own sequence numbers, so switching the flag replaces frames rather than reusing
                // them.
                if (ViewModel.IsActionTrackerEnabled)
                {
                    content.OpenComponent<SfTab>(72);
                    content.AddAttribute(73, "ChildContent", (RenderFragment)(tab =>
                    {
                        tab.OpenComponent<TabEvents>(74);
                        // Tab selection events go through SfUtility.DisableTabSwitchOnSwipe, the
                        // same handler used by the lower tab set.
                        tab.AddComponentParameter(75, "Selecting", EventCallback.Factory.Create<SelectingEventArgs>(this, SfUtility.DisableTabSwitchOnSwipe));
                        tab.CloseComponent();

                        tab.OpenComponent<TabItems>(77);
                        tab.AddAttribute(78, "ChildContent", (RenderFragment)(items =>
                        {
                            items.OpenComponent<TabItem>(79);
                            items.AddAttribute(80, "HeaderTemplate", (RenderFragment)(title => title.AddContent(81, DashboardText.UpcomingActions)));
                            items.AddAttribute(82, "ContentTemplate", (RenderFragment)(body =>
                            {
                                body.OpenComponent<SfCard>(83);
                                body.AddComponentParameter(84, "CssClass", "e-card-table");
                                body.AddAttribute(85, "ChildContent", (RenderFragment)(table =>
                                {
                                    // The actions table gets no parameters here, so it loads its
                                    // own data.
                                    table.OpenComponent<ActionsTablePaged>(86);
                                    table.CloseComponent();
                                }));
                                body.CloseComponent();
                            }));
                            items.CloseComponent();

                            items.OpenComponent<TabItem>(88);
                            items.AddAttribute(89, "HeaderTemplate", (RenderFragment)(title => title.AddContent(90, DashboardText.UpcomingTasks)));
                            items.AddAttribute(91, "ContentTemplate", (RenderFragment)(body =>
                            {
                                body.OpenComponent<SfCard>(92);
                                body.AddComponentParameter(93, "CssClass", "e-card-table");
                                body.AddAttribute(94, "ChildContent", (RenderFragment)(table =>
                                {
                                    table.OpenComponent<DashboardTasksTable>(95);
                                    table.CloseComponent();
                                }));
                                body.CloseComponent();
                            }));
                            items.CloseComponent();
                        }));
                        tab.CloseComponent();
                    }));
                    content.CloseComponent();
                }
                else
                {
                    content.OpenComponent<CardHeader>(96);
                    content.AddComponentParameter(97, "Title", DashboardText.UpcomingTasks);
                    content.CloseComponent();
                    content.OpenComponent<DashboardTasksTable>(99);
                    content.CloseComponent();
                }
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(101, "div");
        builder.AddAttribute(102, "class", "py-4");
        builder.AddAttribute(103, CssScope);

        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "class", "spinner-container");
        builder.AddAttribute(106, CssScope);
        builder.OpenComponent<SfSpinner>(107);
        builder.AddComponentParameter(108, "Size", "60");
        // Bound to IsLoadingData; the spinner only shows or hides when the dashboard re-renders,
        // which the PropertyChanged handler triggers.
        builder.AddComponentParameter(109, "Visible", ViewModel.IsLoadingData);
        builder.AddComponentParameter(110, "CssClass", "e-spin-overlay comet-spinner");
        builder.CloseComponent();
        builder.CloseElement();

        // List of investigations
        builder.OpenComponent<SfTab>(112);
        builder.AddAttribute(113, "ChildContent", (RenderFragment)(tab =>
        {
            tab.OpenComponent<TabEvents>(114);
            tab.AddComponentParameter(115, "Selecting", EventCallback.Factory.Create<SelectingEventArgs>(this, SfUtility.DisableTabSwitchOnSwipe));
            tab.CloseComponent();

            tab.OpenComponent<TabItems>(117);
            tab.AddAttribute(118, "ChildContent", (RenderFragment)(items =>
            {
                // Active Investigations
                items.OpenComponent<TabItem>(119);
                items.AddAttribute(120, "HeaderTemplate", (RenderFragment)(title => title.AddContent(121, DashboardText.Investigations)));
                items.AddAttribute(122, "ContentTemplate", (RenderFragment)(body =>
                {
                    body.OpenComponent<SfCard>(123);
                    body.AddComponentParameter(124, "CssClass", "e-card-table");
                    body.AddAttribute(125, "ChildContent", (RenderFragment)(table =>
                    {
                        // The same InvestigationTable serves three tabs; with neither
                        // ArchivedTable nor DeletedTable set it shows this first list.
                        table.OpenComponent<InvestigationTable.InvestigationTable>(126);
                        table.CloseComponent();
                    }));
                    body.CloseComponent();
                }));
                items.CloseComponent();

                // Archived Investigations
                items.OpenComponent<TabItem>(128);
                // Visible false hides the tab but still builds its item, unlike the IsReadOnly
                // check below.
                items.AddComponentParameter(129, "Visible", ViewModel.IsAdmin);
                items.AddAttribute(130, "HeaderTemplate", (RenderFragment)(title => title.AddContent(131, DashboardText.ArchivedInvestigations)));
                items.AddAttribute(132, "ContentTemplate", (RenderFragment)(body =>
                {
                    body.OpenComponent<SfCard>(133);
                    body.AddComponentParameter(134, "CssClass", "e-card-table");
                    body.AddAttribute(135, "ChildContent", (RenderFragment)(table =>
                    {
                        table.OpenComponent<InvestigationTable.InvestigationTable>(136);
                        table.AddComponentParameter(137, "ArchivedTable", true);
                        table.CloseComponent();
                    }));
                    body.CloseComponent();
                }));
                items.CloseComponent();

                // Unassigned Investigations
                if (!ViewModel.IsReadOnly)
                {
                    items.OpenComponent<TabItem>(138);
                    items.AddAttribute(139, "HeaderTemplate", (RenderFragment)(title => title.AddContent(140, DashboardText.UnassignedInvestigations)));
                    items.AddAttribute(141, "ContentTemplate", (RenderFragment)(body =>
                    {
                        body.OpenComponent<SfCard>(142);
                        body.AddComponentParameter(143, "CssClass", "e-card-table");
                        body.AddAttribute(144, "ChildContent", (RenderFragment)(table =>
                        {
                            table.OpenComponent<UnassignedInvestigationsTable.UnassignedInvestigationsTable>(145);
                            table.CloseComponent();
                        }));
                        body.CloseComponent();
                    }));
                    items.CloseComponent();
                }

                // Deleted Investigations
                items.OpenComponent<TabItem>(146);
                items.AddComponentParameter(147, "Visible", ViewModel.IsAdmin);
                items.AddAttribute(148, "HeaderTemplate", (RenderFragment)(title => title.AddContent(149, DashboardText.DeletedInvestigations)));
                items.AddAttribute(150, "ContentTemplate", (RenderFragment)(body =>
                {
                    body.OpenComponent<SfCard>(151);
                    body.AddComponentParameter(152, "CssClass", "e-card-table");
                    body.AddAttribute(153, "ChildContent", (RenderFragment)(table =>
                    {
                        table.OpenComponent<InvestigationTable.InvestigationTable>(154);
                        // DeletedTable is set alone; no tab here sets both flags.
                        table.AddComponentParameter(155, "DeletedTable", true);
                        table.CloseComponent();
                    }));
                    body.CloseComponent();
                }));
                items.CloseComponent();
            }));
            tab.CloseComponent();
        }));
        builder.CloseComponent();

        // Closes the py-4 block, then the outer scrolling container opened first in this method.
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // Subscribed before InitAsync so changes raised during initialization also trigger
        // renders. InvokeAsync moves StateHasChanged onto the renderer's context, since the event
        // may fire from elsewhere; the returned task is not awaited.
        ViewModel.PropertyChanged += (sender, e) => { InvokeAsync(StateHasChanged); };

        // Blazor renders once when this await yields, so the first render shows the view model's
        // pre-init state along with the spinner bound to IsLoadingData.
        await ViewModel.InitAsync();
    }

    /// <summary>
    /// The injected view model is disposed with the page, tying its lifetime to this component's.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }
}
