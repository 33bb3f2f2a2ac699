using Comet.Model.Models.Paging;

namespace Comet.Shared.Components.Tables;

/// <summary>
/// A table that a view model can refresh, filter and search without knowing the grid behind it.
/// </summary>
public interface IGridComponent
{
    Task RefreshTable();

    Task ApplyColumnFilter(string field, FilterOperator @operator, object value);

    Task ApplySearch(string value);

    Task ClearFilters();
}
