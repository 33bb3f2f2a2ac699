// Stands in for the non-generic part of the Syncfusion Blazor SfGrid: what its nested setting tags register with.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public abstract class SfGridBase : ComponentBase
    {
        /// <summary>The grid's columns, in the order their tags were first rendered.</summary>
        public List<GridColumn> Columns { get; } = new();

        internal GridPageSettings PageSettings { get; set; }

        internal GridFilterSettings FilterSettings { get; set; }

        internal GridTextWrapSettings TextWrapSettings { get; set; }

        internal GridSelectionSettings SelectionSettings { get; set; }

        internal GridSearchSettings SearchSettings { get; set; }

        internal GridEditSettings EditSettings { get; set; }

        internal GridTemplates Templates { get; set; }

        internal List<GridAggregateColumn> AggregateColumns { get; } = new();

        /// <summary>A nested setting tag was added, removed or changed: render the grid again.</summary>
        internal void SettingsChanged() => this.InvokeAsync(this.StateHasChanged);

        /// <summary>A GridSortColumn asks for a starting sort order.</summary>
        internal abstract void AddInitialSort(string field, SortDirection direction);
    }
}
