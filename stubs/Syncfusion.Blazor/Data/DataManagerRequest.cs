// Stands in for the Syncfusion Blazor DataManagerRequest (what a data-bound component asks its adaptor for).
namespace Syncfusion.Blazor.Data
{
    public class DataManagerRequest
    {
        /// <summary>Rows to skip (paging).</summary>
        public int Skip { get; set; }

        /// <summary>Rows to take; 0 means all.</summary>
        public int Take { get; set; }

        /// <summary>True when the caller wants a DataResult with the total count.</summary>
        public bool RequiresCounts { get; set; }

        /// <summary>Set when only the values of these fields are wanted (first one used), e.g. for a filter list.</summary>
        public List<string> Select { get; set; }

        /// <summary>Filter conditions; a complex one groups its predicates.</summary>
        public List<WhereFilter> Where { get; set; }

        /// <summary>Sort orders, the newest first.</summary>
        public List<Sort> Sorted { get; set; }

        /// <summary>Search terms with the fields they look in.</summary>
        public List<SearchFilter> Search { get; set; }
    }
}
