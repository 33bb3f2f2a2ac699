// Stand-in for Syncfusion.Blazor.Gantt.SfGantt: lists its data source as a tree of rows with the given columns and a bar per task between its start and end dates.
using System.Collections;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Gantt
{
    /// <summary>
    /// What the settings children of a gantt chart report to it, whatever its item type.
    /// </summary>
    internal interface IGanttHost
    {
        GanttTaskFields TaskFields { get; set; }

        object TooltipSettings { get; set; }

        GanttSplitterSettings SplitterSettings { get; set; }

        List<GanttColumn> Columns { get; }

        void Refresh();
    }

    public class SfGantt<TValue> : ComponentBase, IGanttHost, IHandleEvent
    {
        private GanttSurface surface;
        private string searchText;
        private string sortField;
        private bool sortDescending;
        private TValue hovered;

        [Parameter]
        public IEnumerable<TValue> DataSource { get; set; }

        [Parameter]
        public string Height { get; set; }

        [Parameter]
        public string Width { get; set; }

        /// <summary>
        /// The stand-in has no filter bar, so this is only kept.
        /// </summary>
        [Parameter]
        public bool AllowFiltering { get; set; }

        /// <summary>
        /// The stand-in columns are not resizable, so this is only kept.
        /// </summary>
        [Parameter]
        public bool AllowResizing { get; set; }

        /// <summary>
        /// With this set, clicking a column header sorts the rows under each parent by that column.
        /// </summary>
        [Parameter]
        public bool AllowSorting { get; set; }

        /// <summary>
        /// The stand-in timeline has no day cells, so this is only kept.
        /// </summary>
        [Parameter]
        public bool HighlightWeekends { get; set; }

        /// <summary>
        /// The stand-in timeline has no day cells, so this is only kept.
        /// </summary>
        [Parameter]
        public string[] WorkWeek { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        GanttTaskFields IGanttHost.TaskFields { get; set; }

        object IGanttHost.TooltipSettings { get; set; }

        GanttSplitterSettings IGanttHost.SplitterSettings { get; set; }

        List<GanttColumn> IGanttHost.Columns { get; } = new();

        private IGanttHost Host => this;

        void IGanttHost.Refresh() => this.surface?.Refresh();

        public Task RefreshAsync()
        {
            this.surface?.Refresh();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows only the rows with a column value containing the text; an empty text shows every row.
        /// </summary>
        public Task SearchAsync(string text)
        {
            this.searchText = string.IsNullOrEmpty(text) ? null : text;
            this.surface?.Refresh();
            return Task.CompletedTask;
        }

        public Task CallStateHasChangedAsync() => InvokeAsync(StateHasChanged);

        /// <summary>
        /// Header clicks and pointer moves redraw only the drawing (through the surface), not the settings children.
        /// </summary>
        Task IHandleEvent.HandleEventAsync(EventCallbackWorkItem callback, object arg) => callback.InvokeAsync(arg);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<IGanttHost>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenComponent<GanttSurface>(4);
            builder.AddComponentParameter(5, "Content", (RenderFragment)Draw);
            builder.AddComponentReferenceCapture(6, value => this.surface = (GanttSurface)value);
            builder.CloseComponent();
        }

        private static object Read(object item, string name) =>
            item == null || string.IsNullOrEmpty(name) ? null : item.GetType().GetProperty(name)?.GetValue(item);

        private static DateTime? ReadDate(object item, string name) => Read(item, name) switch
        {
            DateTime date => date,
            DateTimeOffset offset => offset.DateTime,
            _ => null
        };

        private static string Text(object value, string format) => value switch
        {
            null => string.Empty,
            DateTime date when !string.IsNullOrEmpty(format) => date.ToString(format, CultureInfo.CurrentCulture),
            IFormattable formattable when !string.IsNullOrEmpty(format) => formattable.ToString(format, CultureInfo.CurrentCulture),
            _ => value.ToString()
        };

        /// <summary>
        /// Rows in tree order (each parent followed by its children), with their depth.
        /// </summary>
        private List<(TValue Item, int Depth)> Rows()
        {
            var items = (DataSource ?? Enumerable.Empty<TValue>()).ToList();
            var fields = Host.TaskFields;
            var ids = new HashSet<string>(items.Select(i => Read(i, fields?.Id)?.ToString()).Where(id => id != null));
            string ParentOf(TValue item)
            {
                var parent = Read(item, fields?.ParentID)?.ToString();
                return parent != null && ids.Contains(parent) ? parent : null;
            }

            var children = items.ToLookup(ParentOf);
            var rows = new List<(TValue, int)>();
            void Add(string parent, int depth)
            {
                IEnumerable<TValue> level = children[parent];
                if (this.sortField != null)
                {
                    level = this.sortDescending
                        ? level.OrderByDescending(i => Read(i, this.sortField) as IComparable)
                        : level.OrderBy(i => Read(i, this.sortField) as IComparable);
                }

                foreach (var item in level)
                {
                    rows.Add((item, depth));
                    var id = Read(item, fields?.Id)?.ToString();
                    if (id != null && depth < 50)
                    {
                        Add(id, depth + 1);
                    }
                }
            }

            // Every parent is always shown with all its children in this stub, while the library
            // lets parent rows be collapsed and expanded.
            Add(null, 0);
            if (this.searchText == null)
            {
                return rows;
            }

            var fieldNames = Host.Columns.Select(c => c.Field).Append(fields?.Name).Where(f => f != null).ToList();
            // Matching rows are kept on their own here, so a matching child shows without its
            // parent; the library's search keeps the parents of a match by default.
            return rows.Where(r => fieldNames.Any(f => Text(Read(r.Item1, f), null).Contains(this.searchText, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        private void Sort(string field)
        {
            if (!AllowSorting || string.IsNullOrEmpty(field))
            {
                return;
            }

            this.sortDescending = this.sortField == field && !this.sortDescending;
            this.sortField = field;
            this.surface?.Refresh();
        }

        private void Hover(TValue item)
        {
            this.hovered = item;
            this.surface?.Refresh();
        }

        private void Draw(RenderTreeBuilder builder)
        {
            var fields = Host.TaskFields;
            var rows = Rows();
            var starts = rows.Select(r => ReadDate(r.Item, fields?.StartDate)).Where(d => d.HasValue).Select(d => d.Value.Date).ToList();
            var ends = rows.Select(r => ReadDate(r.Item, fields?.EndDate)).Where(d => d.HasValue).Select(d => d.Value.Date.AddDays(1)).ToList();
            var first = starts.Concat(ends).DefaultIfEmpty(DateTime.Today).Min();
            var last = starts.Concat(ends).DefaultIfEmpty(DateTime.Today.AddDays(1)).Max();
            var span = Math.Max((last - first).TotalDays, 1);
            var tooltip = Host.TooltipSettings as GanttTooltipSettings<TValue>;
            var columns = Host.Columns;
            var gridWidth = Host.SplitterSettings?.Position ?? "50%";

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-gantt");
            builder.AddAttribute(2, "style", $"width: {Width ?? "100%"}; height: {Height ?? "auto"}; overflow: auto;");
            builder.OpenElement(3, "table");
            builder.AddAttribute(4, "style", "width: 100%; border-collapse: collapse; font-size: 13px;");

            builder.OpenElement(5, "thead");
            builder.OpenElement(6, "tr");
            // When no columns are given, only the timeline cell is drawn in this stub, while the
            // library falls back to columns for the task fields.
            foreach (var column in columns)
            {
                builder.OpenElement(7, "th");
                builder.AddAttribute(8, "style", $"text-align: left; padding: 4px; border-bottom: 1px solid #ccc; min-width: {column.MinWidth ?? "0"}px; {(AllowSorting ? "cursor: pointer;" : string.Empty)}");
                builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Sort(column.Field)));
                builder.AddContent(10, column.HeaderText ?? column.Field);
                if (this.sortField != null && this.sortField == column.Field)
                {
                    builder.AddContent(11, this.sortDescending ? " ▼" : " ▲");
                }

                builder.CloseElement();
            }

            builder.OpenElement(12, "th");
            builder.AddAttribute(13, "style", $"width: calc(100% - {gridWidth}); padding: 4px; border-bottom: 1px solid #ccc;");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "style", "display: flex; justify-content: space-between; font-weight: normal;");
            builder.OpenElement(16, "span");
            // The timeline header shows only the first and last day here, while the library draws
            // a tiered header of timeline units.
            builder.AddContent(17, first.ToString("d MMM yyyy", CultureInfo.CurrentCulture));
            builder.CloseElement();
            builder.OpenElement(18, "span");
            builder.AddContent(19, last.AddDays(-1).ToString("d MMM yyyy", CultureInfo.CurrentCulture));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(20, "tbody");
            foreach (var (item, depth) in rows)
            {
                builder.OpenElement(21, "tr");
                builder.SetKey(item);
                for (var c = 0; c < columns.Count; c++)
                {
                    var column = columns[c];
                    builder.OpenElement(22, "td");
                    // The first column shows the tree by indenting each row by its depth.
                    builder.AddAttribute(23, "style", $"padding: 4px; border-bottom: 1px solid #eee; {(c == 0 ? $"padding-left: {4 + depth * 16}px;" : string.Empty)}");
                    if (column.Template != null)
                    {
                        builder.AddContent(24, column.Template(item));
                    }
                    else
                    {
                        builder.AddContent(25, Text(Read(item, column.Field), column.Format));
                    }

                    builder.CloseElement();
                }

                builder.OpenElement(26, "td");
                builder.AddAttribute(27, "style", "position: relative; border-bottom: 1px solid #eee;");
                var start = ReadDate(item, fields?.StartDate)?.Date;
                // A task with no end date gets a one-day bar in this stub, while the library works
                // out the end from the task's duration.
                var end = ReadDate(item, fields?.EndDate)?.Date.AddDays(1) ?? start?.AddDays(1);
                if (start.HasValue)
                {
                    var left = (start.Value - first).TotalDays / span * 100;
                    var width = Math.Max((end.Value - start.Value).TotalDays, 0) / span * 100;
                    builder.OpenElement(28, "div");
                    builder.AddAttribute(29, "class", "e-gantt-taskbar");
                    builder.AddAttribute(30, "title", Text(Read(item, fields?.Name), null));
                    // The bar is one solid block in this stub, with no progress fill, dependency
                    // lines or milestone shape, all of which the library draws.
                    builder.AddAttribute(31, "style", $"position: relative; margin-left: {left.ToString("0.##", CultureInfo.InvariantCulture)}%; width: {width.ToString("0.##", CultureInfo.InvariantCulture)}%; min-width: 4px; height: 14px; background: #3f51b5; border-radius: 3px;");
                    builder.AddAttribute(32, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, () => Hover(item)));
                    builder.AddAttribute(33, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, () => Hover(default)));
                    // No tooltip shows here unless a TaskbarTemplate is set, while the library
                    // shows a default taskbar tooltip when ShowTooltip is on and no template is
                    // given.
                    if (tooltip?.ShowTooltip == true && tooltip.TaskbarTemplate != null && EqualityComparer<TValue>.Default.Equals(this.hovered, item) && this.hovered != null)
                    {
                        builder.OpenElement(34, "div");
                        builder.AddAttribute(35, "class", "e-gantt-tooltip");
                        builder.AddAttribute(36, "style", "position: absolute; top: 16px; left: 0; z-index: 10; padding: 4px 8px; background: #fff; border: 1px solid #ccc; white-space: nowrap;");
                        builder.AddContent(37, tooltip.TaskbarTemplate(item));
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Holds the drawing of a gantt chart, so that settings children can have it redrawn without
    /// re-rendering themselves.
    /// </summary>
    internal sealed class GanttSurface : ComponentBase
    {
        [Parameter]
        public RenderFragment Content { get; set; }

        public void Refresh() => _ = InvokeAsync(StateHasChanged);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, Content);
        }
    }
}
