/*
 * Adapts Syncfusion DataManager read requests to two API delegates supplied by the consumer.
 * ReadAsync picks one of three routes. A request with Select asks GetFieldsMethod for the values
 * of its first selected field. A request whose Where holds a single simple condition asks
 * GetFieldsMethod for that condition's field. Any other request becomes a PagedRequestModel of
 * filters, search and sorting, sent to GetPagedModelMethod. The static mapping tables turn the
 * grid's operator and direction strings into model enums for the Get* helpers, and a DataResult
 * wrapper is built only when the request asks for counts.
 */
using Comet.Model.Models.Paging;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;

namespace Comet.Shared.Components;

public class CometApiAdaptor<TModel> : DataAdaptor
{
    [Parameter]
    public Func<PagedRequestModel, Task<PagedModel<TModel>>> GetPagedModelMethod { get; set; }

    [Parameter]
    public Func<FieldRequestModel, Task<List<TModel>>> GetFieldsMethod { get; set; }

    public override async Task<object> ReadAsync(DataManagerRequest dataManagerRequest, string additionalParam = null)
    {
        if (dataManagerRequest.Select != null)
        {
            // Only the first Select entry is used, and any further selected fields are ignored.
            var field = dataManagerRequest.Select[0];
            var filters = GetFilters(dataManagerRequest);
            // A Take of 0 is replaced by 100, so the field lookup is always bounded.
            var fields = await GetFieldsMethod.Invoke(new FieldRequestModel
            {
                FieldName = field,
                Filters = filters,
                Take = dataManagerRequest.Take == 0 ? 100 : dataManagerRequest.Take,
            });
            // Count is the number of values returned, not a total, so it is at most 100 or Take.
            return dataManagerRequest switch
            {
                { RequiresCounts: true } => new DataResult
                {
                    Result = fields,
                    Count = fields.Count,
                },
                _ => fields,
            };
        }

        // This is reached only when Select is null; a lone non-nested condition becomes a lookup
        // on its own field and skips paging, search and sorting.
        if (dataManagerRequest.Where != null && dataManagerRequest.Where.Count == 1 && !dataManagerRequest.Where[0].IsComplex)
        {
            var filter = dataManagerRequest.Where[0];
            var filterModel = new FilterModel
            {
                FieldName = filter.Field,
                Operator = operatorMapping[filter.Operator],
                Value = filter.value,
            };
            var fields = await GetFieldsMethod.Invoke(new FieldRequestModel
            {
                FieldName = filterModel.FieldName,
                Filters = new List<FilterModel> { filterModel },
                Take = dataManagerRequest.Take == 0 ? 100 : dataManagerRequest.Take,
            });
            return dataManagerRequest switch
            {
                { RequiresCounts: true } => new DataResult
                {
                    Result = fields,
                    Count = fields.Count,
                },
                _ => fields,
            };
        }
        
        var filters1 = GetFilters(dataManagerRequest);
        var search = GetSearch(dataManagerRequest);
        var sorting = GetSorting(dataManagerRequest);

        var request = new PagedRequestModel
        {
            Skip = dataManagerRequest.Skip,
            Take = dataManagerRequest.Take,
            Filters = filters1,
            Search = search,
            Sorting = sorting,
        };

        // Skip 0 with Take 0 is capped at 10000 rows; with Skip 20 and Take 0, the Take of 0 is
        // passed on unchanged.
        if (request.Take == 0 && request.Skip == 0)
        {
            request.Take = 10000;
        }
        
        var list = await GetPagedModelMethod.Invoke(request);

        // With counts requested, a null response gives an empty list and a Count of 0.
        return dataManagerRequest switch
        {
            { RequiresCounts: true } => new DataResult
            {
                Result = list?.Items ?? new List<TModel>(),
                Count = list?.Count ?? 0,
            },
            _ => list.Items,
        };
    }

    /// <summary>
    /// Keys are lowercase and the default comparer is case-sensitive, so "Contains" would not
    /// match.
    /// </summary>
    private static Dictionary<string, FilterOperator> operatorMapping = new()
    {
        { "contains", FilterOperator.Contains },
        { "equal", FilterOperator.Equal },
        { "notequal", FilterOperator.NotEqual },
        { "startswith", FilterOperator.StartsWith },
        { "endswith", FilterOperator.EndsWith },
        { "greaterthan", FilterOperator.GreaterThan },
        { "greaterthanorequal", FilterOperator.GreaterThanOrEqual },
        { "lessthan", FilterOperator.LessThan },
        { "lessthanorequal", FilterOperator.LessThanOrEqual },
        { "isin", FilterOperator.IsIn },
    };
    
    private static Dictionary<string, OrderByDirection> directionMapping = new()
    {
        { "ascending", OrderByDirection.Asc },
        { "descending", OrderByDirection.Desc },
    };
    
    /// <summary>
    /// Returns null when nothing is sorted; a direction other than exactly "ascending" or
    /// "descending" makes the lookup throw.
    /// </summary>
    private static List<PageOrder> GetSorting(DataManagerRequest dataManagerRequest)
    {
        if (dataManagerRequest.Sorted == null)
        {
            return null;
        }
        
        var pageOrders = dataManagerRequest.Sorted.Select(s => new PageOrder
        {
            FieldName = s.Name,
            Direction = directionMapping[s.Direction]
        }).ToList();
            
        // Reversal puts the last Sorted entry first, so [Name asc, Type desc] becomes [Type desc,
        // Name asc].
        pageOrders.Reverse();
        return pageOrders;
    }

    /// <summary>
    /// Each search entry yields one filter per field, all sharing its key and operator; key
    /// "report" over Name and Type gives two filters, while a null Search gives null.
    /// </summary>
    private static List<FilterModel> GetSearch(DataManagerRequest dataManagerRequest)
    {
        if (dataManagerRequest.Search == null)
        {
            return null;
        }

        var filters = new List<FilterModel>();
        foreach (var search in dataManagerRequest.Search)
        {
            foreach (var field in search.Fields)
            {
                filters.Add(new FilterModel
                {
                    FieldName = field,
                    Operator = operatorMapping[search.Operator],
                    Value = search.Key,
                });
            }
        }
        
        return filters;
    }
    
    /// <summary>
    /// Flattens the Where tree to its leaf conditions only, without keeping the and/or grouping;
    /// Where [A, group(B, group(C))] yields A, B, C in that order.
    /// </summary>
    private static List<FilterModel> GetFilters(DataManagerRequest dataManagerRequest)
    {
        if (dataManagerRequest?.Where == null)
        {
            return null;
        }
        
        var filters = new List<FilterModel>();
        
        // Breadth-first search to parse a possibly nested condition
        var queue = new Queue<WhereFilter>();
            
        foreach (var filterItem in dataManagerRequest?.Where)
        {
            queue.Enqueue(filterItem);
        }
            
        while (queue.Count > 0)
        {
            var currentFilter = queue.Dequeue();
            if (currentFilter.IsComplex)
            {
                foreach (var predicate in currentFilter.predicates)
                {
                    queue.Enqueue(predicate);
                }
            }
            else if (operatorMapping.ContainsKey(currentFilter.Operator))
            {
                filters.Add(new FilterModel
                {
                    FieldName = currentFilter.Field,
                    Operator = operatorMapping[currentFilter.Operator],
                    Value = currentFilter.value,
                });
            }
        }

        return filters;
    }
}
