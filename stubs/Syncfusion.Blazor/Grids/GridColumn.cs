// Stands in for the Syncfusion Blazor GridColumn component: one column of an SfGrid (field, header, templates, commands).
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Grids
{
    public class GridColumn : GridSettingComponent
    {
        /// <summary>Row property shown, sorted, filtered and searched (may be dotted).</summary>
        [Parameter]
        public string Field { get; set; }

        [Parameter]
        public string HeaderText { get; set; }

        [Parameter]
        public TextAlign TextAlign { get; set; }

        /// <summary>"150" (pixels) or "20%".</summary>
        [Parameter]
        public string Width { get; set; }

        /// <summary>.NET format string of the cell value, e.g. "dd/MM/yyyy".</summary>
        [Parameter]
        public string Format { get; set; }

        [Parameter]
        public ColumnType Type { get; set; }

        [Parameter]
        public bool Visible { get; set; } = true;

        [Parameter]
        public bool IsPrimaryKey { get; set; }

        [Parameter]
        public bool AllowFiltering { get; set; } = true;

        [Parameter]
        public bool AllowSorting { get; set; } = true;

        /// <summary>This column's own filter UI, in place of the grid's GridFilterSettings.</summary>
        [Parameter]
        public FilterSettings FilterSettings { get; set; }

        /// <summary>Cell content (context: the row).</summary>
        [Parameter]
        public RenderFragment<object> Template { get; set; }

        /// <summary>Cell content while the row is being edited (context: the row).</summary>
        [Parameter]
        public RenderFragment<object> EditTemplate { get; set; }

        /// <summary>Filter editor (context: a PredicateModel of the column's value type).</summary>
        [Parameter]
        public RenderFragment<object> FilterTemplate { get; set; }

        /// <summary>Holds GridCommandColumns.</summary>
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal List<GridCommandColumn> Commands { get; } = new();

        protected override void Register(SfGridBase parent)
        {
            if (!parent.Columns.Contains(this))
            {
                parent.Columns.Add(this);
            }

            base.Register(parent);
        }

        protected override void Unregister(SfGridBase parent)
        {
            parent.Columns.Remove(this);
            base.Unregister(parent);
        }

        protected override string State() =>
            $"{this.Field}|{this.HeaderText}|{this.TextAlign}|{this.Width}|{this.Format}|{this.Type}|{this.Visible}|{this.AllowFiltering}|{this.AllowSorting}|{this.FilterSettings?.Type}";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (this.ChildContent == null)
            {
                return;
            }

            builder.OpenComponent<CascadingValue<GridColumn>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", this.ChildContent);
            builder.CloseComponent();
        }
    }
}
