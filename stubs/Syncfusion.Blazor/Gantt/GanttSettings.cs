// Stand-in for the settings children of Syncfusion.Blazor.Gantt.SfGantt: task field names, tooltip, columns and splitter.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Grids;

namespace Syncfusion.Blazor.Gantt
{
    /// <summary>
    /// Names of the item properties holding each task's id, name, dates and parent id.
    /// </summary>
    public class GanttTaskFields : ComponentBase
    {
        [CascadingParameter]
        private IGanttHost Gantt { get; set; }

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Name { get; set; }

        [Parameter]
        public string StartDate { get; set; }

        [Parameter]
        public string EndDate { get; set; }

        [Parameter]
        public string ParentID { get; set; }

        protected override void OnParametersSet()
        {
            if (Gantt != null)
            {
                Gantt.TaskFields = this;
                Gantt.Refresh();
            }
        }
    }

    /// <summary>
    /// TaskbarTemplate is shown under a task's bar while the pointer is over it.
    /// </summary>
    public class GanttTooltipSettings<TValue> : ComponentBase
    {
        [CascadingParameter]
        private IGanttHost Gantt { get; set; }

        [Parameter]
        public bool ShowTooltip { get; set; }

        [Parameter]
        public RenderFragment<TValue> TaskbarTemplate { get; set; }

        protected override void OnInitialized()
        {
            if (Gantt != null)
            {
                Gantt.TooltipSettings = this;
            }
        }
    }

    public class GanttColumns : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    /// <summary>
    /// A column of the task list: Template (handed the row's item) or else the Field value, formatted with Format.
    /// </summary>
    public class GanttColumn : ComponentBase, IDisposable
    {
        [CascadingParameter]
        private IGanttHost Gantt { get; set; }

        [Parameter]
        public string Field { get; set; }

        [Parameter]
        public string HeaderText { get; set; }

        [Parameter]
        public ColumnType Type { get; set; }

        [Parameter]
        public string Format { get; set; }

        [Parameter]
        public string MinWidth { get; set; }

        /// <summary>
        /// The stand-in columns are not resizable, so this is only kept.
        /// </summary>
        [Parameter]
        public bool AllowResizing { get; set; }

        /// <summary>
        /// The stand-in has no filter bar, so this is only kept.
        /// </summary>
        [Parameter]
        public bool AllowFiltering { get; set; }

        [Parameter]
        public RenderFragment<object> Template { get; set; }

        /// <summary>
        /// The stand-in has no filter bar, so this is only kept.
        /// </summary>
        [Parameter]
        public RenderFragment<object> FilterTemplate { get; set; }

        protected override void OnInitialized() => Gantt?.Columns.Add(this);

        protected override void OnParametersSet() => Gantt?.Refresh();

        public void Dispose()
        {
            if (Gantt != null && Gantt.Columns.Remove(this))
            {
                Gantt.Refresh();
            }
        }
    }

    /// <summary>
    /// Position is the share of the width given to the task list.
    /// </summary>
    public class GanttSplitterSettings : ComponentBase
    {
        [CascadingParameter]
        private IGanttHost Gantt { get; set; }

        [Parameter]
        public string Position { get; set; }

        protected override void OnParametersSet()
        {
            if (Gantt != null)
            {
                Gantt.SplitterSettings = this;
                Gantt.Refresh();
            }
        }
    }
}
