/*
 * Renders an admin page for entering hours worked: a location tree on the left, and on the right
 * an entry card above a yearly totals chart. The component holds no data of its own. Everything it
 * shows is read from the injected view model, and every user event is forwarded to that model's
 * methods. Any PropertyChanged raised by the view model triggers a re-render. The view model is
 * initialised when the component starts and disposed with it.
 */
using Syncfusion.Blazor.Cards;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Navigations;
namespace Comet.Application.IncidentManagement.Admin.HoursWorked
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Comet.Blazor.Common.Common;
    using Comet.Model.Location;
    using Comet.Shared;
    using Comet.Shared.Components.Locations;


    [HasIncidentManagementPermissions]
    [Layout(typeof(AdminLayout))]
    [Route("/incidentmanagement/admin/hoursworked")]
    [Route("/admin/hoursworked")]
    public class HoursWorkedAdmin : ComponentBase, IDisposable
    {
        /// <summary>
        /// The view model is the only source of the page's data, and the render methods below read
        /// its properties on every render.
        /// </summary>
        [Inject] private HoursWorkedAdminViewModel ViewModel { get; set; }

        protected async override Task OnInitializedAsync()
        {
            // The handler is attached before InitAsync, so property changes raised while loading
            // already re-render the page. InvokeAsync runs StateHasChanged on the component's
            // dispatcher, which is needed when the event is raised outside that context.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged); // Re-render on change
            };
            await ViewModel.InitAsync();
        }

        public void Dispose()
        {
            // Ties the view model's lifetime to this page, so it is released when the component is
            // removed.
            ViewModel?.Dispose();
        }

        // Layout
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diffing can match frames across
            // renders. Each card's inner content comes from a separate method passed as a
            // RenderFragment.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "h-100");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row h-100");

            // The left third holds the location card, which scrolls on its own.
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-4 h-100");
            builder.OpenComponent<SfCard>(6);
            builder.AddComponentParameter(7, "CssClass", "overflow-auto h-100 locations-card");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildLocationsCard);
            builder.CloseComponent();
            builder.CloseElement();

            // The right two thirds are split into two equal-height halves, with hours entry on top
            // and monthly totals below.
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-md-8 h-100");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "h-50 overflow-auto");
            builder.OpenComponent<SfCard>(13);
            builder.AddComponentParameter(14, "CssClass", "h-100 overflow-auto");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)BuildAddHoursCard);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "h-50 overflow-auto");
            builder.OpenComponent<SfCard>(18);
            builder.AddComponentParameter(19, "CssClass", "h-100 overflow-auto");
            builder.AddAttribute(20, "ChildContent", (RenderFragment)BuildMonthlyTotalsCard);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildLocationsCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(0);
            builder.AddComponentParameter(1, "Title", "Select Location");
            builder.CloseComponent();

            builder.OpenComponent<CardContent>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            {
                // The tree waits until locations are loaded and the set of complete locations
                // exists, because every node template calls Contains on that set and would fail on
                // null.
                if (ViewModel.LocationsLoaded && ViewModel.LocationsWithCompleteHoursWorked != null)
                {
                    content.OpenComponent<LocationTree>(4);
                    content.AddComponentParameter(5, "Locations", ViewModel.LocationTree);
                    content.AddComponentParameter(6, "AllowMultiSelect", false);
                    content.AddComponentParameter(7, "ShowCheckbox", false);
                    // Single selection without checkboxes means one location at a time. Creating
                    // the callback with this as receiver also re-renders the component after
                    // SetSelectedLocation finishes.
                    content.AddComponentParameter(8, "NodeSelected",
                        EventCallback.Factory.Create<NodeSelectEventArgs>(this, ViewModel.SetSelectedLocation));
                    content.AddAttribute(9, "NodeTemplate", (RenderFragment<LocationTreeModel>)BuildLocationNode);
                    content.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The tree calls this template once per node. It shows the node's name, plus a warning
        /// icon when the location is missing from the complete set.
        /// </summary>
        private RenderFragment BuildLocationNode(LocationTreeModel context) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "flex-row w-100 justify-content-between");

            builder.OpenElement(2, "div");
            builder.AddContent(3, context.Name);
            builder.CloseElement();

            // Any location not in LocationsWithCompleteHoursWorked gets the warning. The tooltip
            // names the selected month as an abbreviated month name followed by a four-digit year.
            if (!ViewModel.LocationsWithCompleteHoursWorked.Contains(context.LocationId))
            {
                var tooltip = $"There are missing hours worked for affected parties in {ViewModel.SelectedMonth:MMM} {ViewModel.SelectedMonth:yyyy}";

                builder.OpenElement(4, "div");
                builder.OpenComponent<SfTooltip>(5);
                builder.AddComponentParameter(6, "Content", tooltip);
                builder.AddAttribute(7, "ChildContent", (RenderFragment)(icon =>
                {
                    icon.OpenComponent<SfIcon>(8);
                    icon.AddComponentParameter(9, "Name", IconName.Warning);
                    icon.AddComponentParameter(10, "Size", IconSize.Medium);
                    icon.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.CloseElement();
        };

        /// <summary>
        /// Builds the entry card: a header with an Audit Log button, a row with the location name
        /// and month picker, and below that either the hours table or a placeholder.
        /// </summary>
        private void BuildAddHoursCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(0);
            builder.AddComponentParameter(1, "Title", "Add Hours");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<SfButton>(3);
                header.AddComponentParameter(4, "CssClass", "im-button audit-log-button");
                header.AddComponentParameter(5, "IsPrimary", false);
                // The click is forwarded to ShowHoursWorkedAuditLog, and the lambda discards the
                // mouse arguments.
                header.AddComponentParameter(6, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowHoursWorkedAuditLog()));
                header.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(8, "Audit Log")));
                header.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<CardContent>(9);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(11, "div");
                content.AddAttribute(12, "class", "row");

                content.OpenElement(13, "div");
                content.AddAttribute(14, "class", "col-md-10");
                content.OpenElement(15, "h4");
                // The null-conditional leaves the heading empty until a location is selected.
                content.AddContent(16, ViewModel.SelectedLocation?.Name);
                content.CloseElement();
                content.CloseElement();

                content.OpenElement(17, "div");
                content.AddAttribute(18, "class", "col-md-2");
                // Starting and stopping at the year view means a click picks a month directly.
                // AllowEdit false blocks typing a date by hand, and Max stops selection after the
                // current UTC time, so future months cannot be chosen.
                content.OpenComponent<SfDatePicker<DateOnly>>(19);
                content.AddComponentParameter(20, "AllowEdit", false);
                content.AddComponentParameter(21, "Start", CalendarView.Year);
                content.AddComponentParameter(22, "Depth", CalendarView.Year);
                content.AddComponentParameter(23, "Format", "MMMM yyyy");
                content.AddComponentParameter(24, "Max", DateTime.UtcNow);
                content.AddComponentParameter(25, "Value", ViewModel.SelectedMonth);
                // The month is not bound two-way. It changes only through OnSelectedMonthChange,
                // and the picker then shows whatever SelectedMonth holds.
                content.AddComponentParameter(26, "ValueChanged",
                    EventCallback.Factory.Create<DateOnly>(this, ViewModel.OnSelectedMonthChange));
                content.CloseComponent();
                content.CloseElement();

                content.CloseElement();

                content.OpenElement(27, "div");
                content.AddAttribute(28, "class", "h-100 overflow-auto");
                // The table is created only once a location is chosen. It receives the dirty flag,
                // location and month, and reports edits back through OnChanges.
                if (ViewModel.SelectedLocation != null)
                {
                    content.OpenComponent<HoursWorkedTable.HoursWorkedTable>(29);
                    content.AddComponentParameter(30, "HasChanges", ViewModel.HasChanges);
                    content.AddComponentParameter(31, "OnChanges",
                        EventCallback.Factory.Create<bool>(this, ViewModel.OnChanges));
                    content.AddComponentParameter(32, "Location", ViewModel.SelectedLocation);
                    content.AddComponentParameter(33, "Month", ViewModel.SelectedMonth);
                    content.CloseComponent();
                }
                else
                {
                    content.AddMarkupContent(34, "<div class=\"centered-placeholder\"><span>Select a leaf location to begin</span></div>");
                }
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        private void BuildMonthlyTotalsCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(0);
            builder.AddComponentParameter(1, "Title", "Monthly Total Hours Worked");
            builder.CloseComponent();

            builder.OpenComponent<CardContent>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(4, "div");
                content.AddAttribute(5, "class", "h-100 overflow-auto");
                // DateOnly.MinValue is the default of an unset DateOnly, so the chart stays absent
                // until a month is set. The chart receives only the year as a string, so switching
                // months within one year passes it the same value.
                if (ViewModel.SelectedMonth != DateOnly.MinValue)
                {
                    content.OpenComponent<HoursWorkedChart.HoursWorkedChart>(6);
                    content.AddComponentParameter(7, "SelectedYear", ViewModel.SelectedMonth.Year.ToString());
                    content.CloseComponent();
                }
                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
