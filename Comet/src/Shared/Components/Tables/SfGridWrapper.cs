/*
 * Adapts a Syncfusion SfGrid to IGridComponent by forwarding refresh, search and filter calls to
 * the wrapped grid. Column filters map the FilterOperator enum to the grid's lowercase operator
 * names, and clearing resets both the search text and the column filters.
 */
using Comet.Model.Models.Paging;
using Syncfusion.Blazor.Grids;

namespace Comet.Shared.Components.Tables;

/// <summary>
/// Wrapper for the Syncfusion SfGrid component to implement IGridComponent
/// </summary>
public class SfGridWrapper<T> : IGridComponent
{
    private readonly SfGrid<T> gridComponent;


    public SfGridWrapper(SfGrid<T> gridComponent)
    {
        this.gridComponent = gridComponent;
    }


    public async Task RefreshTable()
    {
        await gridComponent.Refresh();
    }


    public async Task ApplyColumnFilter(string field, FilterOperator @operator, object value)
    {
        // Any operator without a mapping throws ArgumentOutOfRangeException here, before the grid
        // is called, so no partial filter is applied.
        var filterOperator = @operator switch
        {
            FilterOperator.Equal => "equal",
            FilterOperator.NotEqual => "notequal",
            FilterOperator.LessThan => "lessthan",
            FilterOperator.LessThanOrEqual => "lessthanorequal",
            FilterOperator.GreaterThan => "greaterthan",
            FilterOperator.GreaterThanOrEqual => "greaterthanorequal",
            FilterOperator.StartsWith => "startswith",
            FilterOperator.EndsWith => "endswith",
            FilterOperator.Contains => "contains",
            FilterOperator.IsIn => "isin",
            _ => throw new ArgumentOutOfRangeException(nameof(@operator), @operator, $"{@operator} is not supported")
        };

        await gridComponent.FilterByColumnAsync(field, filterOperator, value);
    }


    public async Task ApplySearch(string value)
    {
        await gridComponent.SearchAsync(value);
    }


    public async Task ClearFilters()
    {
        // Search and column filtering are reset separately, so both calls are needed to return the
        // grid to an unfiltered view.
        await gridComponent.SearchAsync(null);
        await gridComponent.ClearFilteringAsync();
    }
}
