/*
 * Renders the audit schedule page by building its render tree by hand. The page is a card: its
 * header holds an "All" button, From/To date pickers, a search box and a Create Audit button, and
 * its content is either a status message or a Gantt chart of the view model's audits. The injected
 * ScheduleViewModel holds the data, flags and actions. OnInitialized subscribes to its
 * PropertyChanged so that any change re-renders the page, and Dispose disposes it. Date changes go
 * through OnDateChange, which updates the view model, refreshes the captured chart and then clears
 * the updating flag. Typed text is stored and passed to the chart's search.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Comet.Common;
using Comet.Common.Constants;
using Comet.Model.Audit;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Gantt;
using Syncfusion.Blazor.Inputs;

namespace Comet.Application.Assured.Schedule
{
    /// <summary>
    ///     Managing the audit schedule
    /// </summary>
    [Route("/assured/schedule")]
    [Layout(typeof(MainLayout))]
    [HasAssuredPermissions]
    public class Schedule : ComponentBase, IDisposable
    {
        /// <summary>
        /// Raw CSS that BuildRenderTree appends after the card on every render. It lines up the
        /// header buttons and date pickers in one row and gives date pickers inside dialogs a
        /// smaller height with no top margin.
        /// </summary>
        private const string Styles = @"<style>
    .add-button {
        height: 35px;
        margin-right: 10px;
        margin-top: 26px;
        padding: 0;
        width: 110px;
    }

    .search-audit-section {
        display: block;
    }

    .task-action-btn {
        color: var(--primary-color);
        margin-right: 16px;
        padding: 0;
    }

        .task-action-btn:hover {
            color: var(--primary-color);
        }

    .e-date-wrapper {
        height: 35px !important;
        margin-right: 10px !important;
        margin-top: 26px !important;
    }

    .e-dialog .e-date-wrapper {
        height: 32px !important;
        margin-top: 0px !important;
    }
</style>";

        /// <summary>
        /// Last value from the search box's Input event. It is null until the first keystroke, and
        /// ConductSearch turns null into an empty search.
        /// </summary>
        private string searchString;

        /// <summary>
        ///     The days shown as working days in the chart.
        /// </summary>
        public string[] WorkWeek = {"Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday"};

        /// <summary>
        /// Set by the reference capture in BuildContent. It is null until the chart has rendered at
        /// least once, because BuildContent may show only a message, so every use checks it for
        /// null first.
        /// </summary>
        private Syncfusion.Blazor.Gantt.SfGantt<AuditGanttModel> gantt;

        /// <summary>
        /// Source of all data, flags and navigation actions on this page.
        /// </summary>
        [Inject]
        private ScheduleViewModel ViewModel { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals tied to their place in the code, and the diffing
        /// uses them to match frames between renders. Keep them unique, and never compute them from
        /// data. The header and the content are built in separate methods that are passed in as
        /// RenderFragments.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfCard>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardHeader>(2);
                card.AddAttribute(3, "ChildContent", (RenderFragment)BuildHeader);
                card.CloseComponent();

                card.OpenComponent<CardContent>(61);
                card.AddAttribute(62, "ChildContent", (RenderFragment)BuildContent);
                card.CloseComponent();
            }));
            builder.CloseComponent();
            // The style block sits outside the card, so it stays in the output whether the content
            // shows the chart or a message.
            builder.AddMarkupContent(204, Styles);
        }

        /// <summary>
        /// Builds two divs: a flex row of filters (All button, From and To pickers, search box) and
        /// a section holding the Create Audit button.
        /// </summary>
        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex ml-auto");

            builder.OpenComponent<SfButton>(7);
            builder.AddAttribute(8, "Content", "All");
            builder.AddAttribute(9, "CssClass", "add-button mr-5");
            builder.AddAttribute(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowAll));
            builder.CloseComponent();

            builder.OpenComponent<SfDatePicker<DateTime?>>(12);
            builder.AddAttribute(13, "CssClass", "daterangepicker");
            builder.AddAttribute(14, "Width", "35%");
            builder.AddAttribute(15, "AllowEdit", false);
            builder.AddAttribute(16, "Format", FormatConstants.DateFormat);
            builder.AddAttribute(17, "FloatLabelType", FloatLabelType.Always);
            builder.AddAttribute(18, "Placeholder", "From");
            builder.AddAttribute(19, "ShowClearButton", false);
            // The picker reads MaxStartDate.Value, so MaxStartDate must hold a value whenever the
            // header renders, or Nullable.Value throws.
            builder.AddAttribute(20, "Max", ViewModel.MaxStartDate.Value);
            builder.AddAttribute(21, "Value", ViewModel.StartValue);
            // ValueChanged and ValueExpression bind the picker two-way to StartValue. The nested
            // DatePickerEvents ValueChange handler then calls OnDateChange so the schedule reloads
            // for the new range.
            builder.AddAttribute(22, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => ViewModel.StartValue = value));
            builder.AddAttribute(23, "ValueExpression", (Expression<Func<DateTime?>>)(() => ViewModel.StartValue));
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(events =>
            {
                events.OpenComponent<DatePickerEvents<DateTime?>>(25);
                events.AddAttribute(26, "ValueChange", EventCallback.Factory.Create<ChangedEventArgs<DateTime?>>(this, OnDateChange));
                events.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<SfDatePicker<DateTime?>>(28);
            builder.AddAttribute(29, "CssClass", "daterangepicker");
            builder.AddAttribute(30, "Width", "35%");
            builder.AddAttribute(31, "AllowEdit", false);
            builder.AddAttribute(32, "Format", FormatConstants.DateFormat);
            builder.AddAttribute(33, "FloatLabelType", FloatLabelType.Always);
            builder.AddAttribute(34, "Placeholder", "To");
            // Only the To picker can be cleared. The From picker has no clear button, so
            // StartValue stays set once chosen.
            builder.AddAttribute(35, "ShowClearButton", true);
            // Min reads StartValue.Value, so StartValue must be set before rendering. This also
            // stops an end date earlier than the start date from being picked.
            builder.AddAttribute(36, "Min", ViewModel.StartValue.Value);
            builder.AddAttribute(37, "Value", ViewModel.EndValue);
            builder.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => ViewModel.EndValue = value));
            builder.AddAttribute(39, "ValueExpression", (Expression<Func<DateTime?>>)(() => ViewModel.EndValue));
            builder.AddAttribute(40, "ChildContent", (RenderFragment)(events =>
            {
                events.OpenComponent<DatePickerEvents<DateTime?>>(41);
                events.AddAttribute(42, "ValueChange", EventCallback.Factory.Create<ChangedEventArgs<DateTime?>>(this, OnDateChange));
                events.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<SfTextBox>(44);
            builder.AddAttribute(45, "FloatLabelType", FloatLabelType.Always);
            builder.AddAttribute(46, "Width", "35%");
            builder.AddAttribute(47, "ShowClearButton", true);
            builder.AddAttribute(48, "CssClass", "search-button");
            builder.AddAttribute(49, "Placeholder", "Search");
            // Input fires on every keystroke, so the chart is searched as the user types rather
            // than on submit.
            builder.AddAttribute(50, "Input", EventCallback.Factory.Create<InputEventArgs>(this, SetSearchString));
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "search-audit-section ml-auto");
            builder.OpenComponent<SfButton>(55);
            builder.AddAttribute(56, "Content", "Create Audit");
            builder.AddAttribute(57, "CssClass", "add-button mr-auto");
            builder.AddAttribute(58, "IsPrimary", true);
            builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CreateAudit));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// IsUpdating is checked before HasAudits, so the "Updating..." message wins while a reload
        /// runs. The chart renders only when neither message applies, which is why the gantt field
        /// can stay null.
        /// </summary>
        private void BuildContent(RenderTreeBuilder builder)
        {
            if (ViewModel.IsUpdating)
            {
                builder.AddMarkupContent(63, "<p class=\"text-align-center\">Updating...</p>");
                return;
            }

            if (!ViewModel.HasAudits)
            {
                builder.AddMarkupContent(64, "<p class=\"text-align-center\">No Audits have been found for this date range.</p>");
                return;
            }

            builder.OpenComponent<SfGantt<AuditGanttModel>>(65);
            builder.AddAttribute(66, "AllowFiltering", true);
            builder.AddAttribute(67, "AllowResizing", true);
            builder.AddAttribute(68, "AllowSorting", true);
            builder.AddAttribute(69, "DataSource", ViewModel.Audits);
            builder.AddAttribute(70, "Height", "calc(100vh - 290px)");
            builder.AddAttribute(71, "Width", "100%");
            builder.AddAttribute(72, "HighlightWeekends", true);
            builder.AddAttribute(73, "WorkWeek", WorkWeek);
            builder.AddAttribute(74, "ChildContent", (RenderFragment)BuildGanttContent);
            // Captures the rendered chart so that OnDateChange and ConductSearch can call
            // RefreshAsync and SearchAsync on it.
            builder.AddComponentReferenceCapture(202, reference => gantt = (SfGantt<AuditGanttModel>)reference);
            builder.CloseComponent();
        }

        /// <summary>
        /// Maps task fields to AuditGanttModel properties by name string. Renaming one of those
        /// properties breaks the mapping without a compile error. This method also sets up the
        /// tooltip, the columns and the splitter.
        /// </summary>
        private void BuildGanttContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GanttTaskFields>(75);
            builder.AddAttribute(76, "Id", "TaskId");
            builder.AddAttribute(77, "Name", "Title");
            builder.AddAttribute(78, "StartDate", "DisplayStartDate");
            builder.AddAttribute(79, "EndDate", "DisplayEndDate");
            builder.AddAttribute(80, "ParentID", "ParentTaskId");
            builder.CloseComponent();

            builder.OpenComponent<GanttTooltipSettings<AuditGanttModel>>(82);
            builder.AddAttribute(83, "ShowTooltip", true);
            // The tooltip shows formatted start and end dates, then one more row chosen from the
            // model's recurrence and duration values.
            builder.AddAttribute(84, "TaskbarTemplate", (RenderFragment<AuditGanttModel>)(context => tooltip =>
            {
                tooltip.OpenElement(85, "div");
                tooltip.AddContent(87, "Start Date: ");
                tooltip.AddContent(88, context.DisplayStartDate.ToString(FormatConstants.DateFormat));
                tooltip.CloseElement();

                tooltip.OpenElement(90, "div");
                tooltip.AddContent(92, "End Date: ");
                tooltip.AddContent(93, context.DisplayEndDate.ToString(FormatConstants.DateFormat));
                tooltip.CloseElement();

                // A recurring top-level task (RecurrenceEndDate set, no ParentId) shows its
                // Recurrence text. Otherwise a non-zero PlannedDuration is shown, e.g. 3 gives
                // "Duration: 3 day(s)". A zero duration is shown as "Duration: 1 day(s)".
                if (context.RecurrenceEndDate.HasValue && !context.ParentId.HasValue)
                {
                    tooltip.OpenElement(94, "div");
                    tooltip.AddContent(96, "Recurrence: ");
                    tooltip.AddContent(97, context.Recurrence);
                    tooltip.CloseElement();
                }
                else if (context.PlannedDuration != 0)
                {
                    tooltip.OpenElement(98, "div");
                    tooltip.AddContent(100, "Duration: ");
                    tooltip.AddContent(101, context.PlannedDuration);
                    tooltip.AddContent(102, " day(s)");
                    tooltip.CloseElement();
                }
                else
                {
                    tooltip.AddMarkupContent(103, "<div>Duration: 1 day(s)</div>");
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<GanttColumns>(105);
            builder.AddAttribute(106, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();

            builder.OpenComponent<GanttSplitterSettings>(200);
            // Gives the grid pane 30% of the chart width and leaves the rest to the timeline.
            builder.AddAttribute(201, "Position", "30%");
            builder.CloseComponent();
        }

        /// <summary>
        /// Defines the grid columns: name, actions, status, start, end, auditor, location and
        /// function. Each is bound to an AuditGanttModel property by name string.
        /// </summary>
        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GanttColumn>(107);
            builder.AddAttribute(108, "Field", "Title");
            builder.AddAttribute(109, "HeaderText", "Name");
            builder.AddAttribute(110, "AllowResizing", true);
            builder.CloseComponent();

            builder.OpenComponent<GanttColumn>(112);
            builder.AddAttribute(113, "Field", "TaskId");
            builder.AddAttribute(114, "HeaderText", "Actions");
            builder.AddAttribute(115, "AllowFiltering", false);
            builder.AddAttribute(116, "MinWidth", "150");
            builder.AddAttribute(117, "AllowResizing", true);
            // The Actions column is bound to TaskId only to have a field; its template replaces
            // the cell content, and filtering is off. The context comes in as object, and anything
            // that is not an AuditGanttModel renders an empty cell.
            builder.AddAttribute(118, "Template", (RenderFragment<object>)(context => actions =>
            {
                if (context is AuditGanttModel audit)
                {
                    actions.OpenComponent<SfButton>(119);
                    actions.AddAttribute(120, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.EditAudit(audit.AuditId)));
                    // DisableEditingAudit is called for both the CSS class and Disabled, so the
                    // look and the state of the button match.
                    actions.AddAttribute(121, "CssClass", ViewModel.DisableEditingAudit(audit) ? "disabled-link assured-action-btn" : "primary-link assured-action-btn");
                    actions.AddAttribute(122, "IconCss", "far fa-pencil");
                    actions.AddAttribute(123, "Disabled", ViewModel.DisableEditingAudit(audit));
                    actions.AddAttribute(124, "title", "Edit Audit");
                    actions.CloseComponent();

                    // Only non-parent tasks get a second button. With no StartDate it is Start
                    // Audit, disabled when the audit has no AuditTemplateId; with a StartDate it
                    // is Open Audit. Parent rows show only Edit and Terms of Reference.
                    if (!audit.IsParent && !audit.StartDate.HasValue)
                    {
                        actions.OpenComponent<SfButton>(125);
                        actions.AddAttribute(126, "CssClass", "start-link assured-action-btn");
                        actions.AddAttribute(127, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.StartAudit(audit)));
                        actions.AddAttribute(128, "Disabled", !audit.AuditTemplateId.HasValue);
                        actions.AddAttribute(129, "IconCss", "far fa-external-link-square-alt");
                        actions.AddAttribute(130, "title", "Start Audit");
                        actions.CloseComponent();
                    }
                    else if (!audit.IsParent)
                    {
                        actions.OpenComponent<SfButton>(131);
                        actions.AddAttribute(132, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.NavigateToAudit(audit.AuditId)));
                        actions.AddAttribute(133, "CssClass", "primary-link assured-action-btn");
                        actions.AddAttribute(134, "IconCss", "far fa-external-link-square-alt");
                        actions.AddAttribute(135, "title", "Open Audit");
                        actions.CloseComponent();
                    }

                    // Every audit row gets the Terms of Reference button, parent or not.
                    actions.OpenComponent<SfButton>(136);
                    actions.AddAttribute(137, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowTORModal(audit.AuditId)));
                    actions.AddAttribute(138, "CssClass", "primary-link assured-action-btn");
                    actions.AddAttribute(139, "IconCss", "far fa-file-plus");
                    actions.AddAttribute(140, "title", "Open Terms Of Reference");
                    actions.CloseComponent();
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<GanttColumn>(142);
            builder.AddAttribute(143, "Field", "DisplayStatus");
            builder.AddAttribute(144, "HeaderText", "Status");
            builder.AddAttribute(145, "AllowFiltering", true);
            builder.AddAttribute(146, "AllowResizing", true);
            builder.AddAttribute(147, "Template", (RenderFragment<object>)(context => status =>
            {
                if (context is AuditGanttModel a)
                {
                    // StatusBadge is cast to MarkupString, so it is inserted as raw HTML without
                    // encoding.
                    status.AddContent(148, (MarkupString)a.StatusBadge);
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<GanttColumn>(150);
            builder.AddAttribute(151, "Field", "DisplayStartDateGrid");
            builder.AddAttribute(152, "Type", Syncfusion.Blazor.Grids.ColumnType.DateTime);
            builder.AddAttribute(153, "Format", FormatConstants.DateFormat);
            builder.AddAttribute(154, "HeaderText", "Start");
            builder.AddAttribute(155, "AllowFiltering", true);
            builder.AddAttribute(156, "AllowResizing", true);
            // BuildDateFilter uses sequence numbers from its base up to base+6. A base of 158
            // covers 158–164, which fits below the next column's 166. For End, 174 covers 174–180,
            // below 182.
            builder.AddAttribute(157, "FilterTemplate", (RenderFragment<object>)(context => filter => BuildDateFilter(filter, context, 158, "Start")));
            builder.CloseComponent();

            builder.OpenComponent<GanttColumn>(166);
            builder.AddAttribute(167, "Field", "DisplayEndDateGrid");
            builder.AddAttribute(168, "Type", Syncfusion.Blazor.Grids.ColumnType.DateTime);
            builder.AddAttribute(169, "Format", FormatConstants.DateFormat);
            builder.AddAttribute(170, "HeaderText", "End");
            builder.AddAttribute(171, "AllowFiltering", true);
            builder.AddAttribute(172, "AllowResizing", true);
            builder.AddAttribute(173, "FilterTemplate", (RenderFragment<object>)(context => filter => BuildDateFilter(filter, context, 174, "End")));
            builder.CloseComponent();

            builder.OpenComponent<GanttColumn>(182);
            builder.AddAttribute(183, "Field", "UserName");
            builder.AddAttribute(184, "HeaderText", "Auditor");
            builder.AddAttribute(185, "AllowFiltering", true);
            builder.AddAttribute(186, "AllowResizing", true);
            builder.CloseComponent();

            builder.OpenComponent<GanttColumn>(188);
            builder.AddAttribute(189, "Field", "LocationName");
            builder.AddAttribute(190, "HeaderText", "Location");
            builder.AddAttribute(191, "AllowFiltering", true);
            builder.AddAttribute(192, "AllowResizing", true);
            builder.CloseComponent();

            builder.OpenComponent<GanttColumn>(194);
            builder.AddAttribute(195, "Field", "AuditFunctionName");
            builder.AddAttribute(196, "HeaderText", "Function");
            builder.AddAttribute(197, "AllowFiltering", true);
            builder.AddAttribute(198, "AllowResizing", true);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds a date picker as the filter cell for a date column. The context is expected to be
        /// a PredicateModel&lt;DateTime?&gt;, and the picker writes the chosen date straight into
        /// predicate.Value, which the grid's filter then reads.
        /// </summary>
        private void BuildDateFilter(RenderTreeBuilder builder, object context, int sequence, string placeholder)
        {
            var predicate = context as Syncfusion.Blazor.Grids.PredicateModel<DateTime?>;

            builder.OpenComponent<SfDatePicker<DateTime?>>(sequence);
            builder.AddAttribute(sequence + 1, "AllowEdit", false);
            builder.AddAttribute(sequence + 2, "Format", FormatConstants.DateFormat);
            builder.AddAttribute(sequence + 3, "Placeholder", placeholder);
            builder.AddAttribute(sequence + 4, "Value", predicate.Value);
            builder.AddAttribute(sequence + 5, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => predicate.Value = value));
            builder.AddAttribute(sequence + 6, "ValueExpression", (Expression<Func<DateTime?>>)(() => predicate.Value));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // The handler goes through InvokeAsync so StateHasChanged runs on the renderer's
            // synchronization context even when the view model raises the event from another
            // thread.
            ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };

            // Init runs after the subscription, so property changes raised during initialization
            // already trigger a re-render.
            ViewModel.Init();
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }

        /// <summary>
        /// Sets the view model's updating flag, which makes BuildContent show "Updating..." instead
        /// of the chart.
        /// </summary>
        public void OnDatePickerOpen()
        {
            ViewModel.SetUpdating(true);
        }

        /// <summary>
        /// The order matters: the view model reloads for the new dates first, then the chart (if it
        /// has rendered) re-reads its data source, and only then is the updating flag cleared.
        /// </summary>
        public async Task OnDateChange()
        {
            ViewModel.OnDateChange();

            if (gantt is not null)
            {
                await gantt.RefreshAsync();
            }

            ViewModel.SetUpdating(false);
        }

        /// <summary>
        /// Stores the typed text before searching, so ConductSearch reads the latest value. The
        /// method is async void, so its caller does not await it.
        /// </summary>
        private async void SetSearchString(InputEventArgs args)
        {
            searchString = args.Value;
            await ConductSearch();
        }

        /// <summary>
        /// Does nothing until the chart exists. A null search string is sent as an empty string,
        /// which clears any search. CallStateHasChangedAsync then re-renders the chart with the
        /// results.
        /// </summary>
        public async Task ConductSearch()
        {
            if (gantt is not null)
            {
                if (searchString is not null)
                {
                    await gantt.SearchAsync(searchString);
                    await gantt.CallStateHasChangedAsync();
                }
                else
                {
                    await gantt.SearchAsync(string.Empty);
                    await gantt.CallStateHasChangedAsync();
                }
            }
        }
    }
}
