// Stands in for the Syncfusion Blazor WhereFilter (one filter condition, or a group of them).
namespace Syncfusion.Blazor.Data
{
    public class WhereFilter
    {
        public string Field { get; set; }

        /// <summary>Lower-case operator name: contains, equal, notequal, startswith, endswith, greaterthan, greaterthanorequal, lessthan, lessthanorequal.</summary>
        public string Operator { get; set; }

        public object value { get; set; }

        public bool IgnoreCase { get; set; }

        /// <summary>True when this is a group of <see cref="predicates"/> joined by <see cref="Condition"/>.</summary>
        public bool IsComplex { get; set; }

        /// <summary>"and" or "or" for a complex filter.</summary>
        public string Condition { get; set; }

        public List<WhereFilter> predicates { get; set; }
    }
}
