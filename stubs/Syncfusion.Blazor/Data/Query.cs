// Stands in for the Syncfusion Blazor Query (filter conditions handed to a data-bound component).
namespace Syncfusion.Blazor.Data
{
    public class Query
    {
        private readonly List<WhereFilter> filters = new();

        /// <summary>Adds a condition; all conditions must hold.</summary>
        public Query Where(WhereFilter filter)
        {
            this.filters.Add(filter);
            return this;
        }

        /// <summary>The rows of <paramref name="source"/> that meet every condition.</summary>
        internal IEnumerable<T> Execute<T>(IEnumerable<T> source) => DataOperations.Filter(source ?? Enumerable.Empty<T>(), this.filters);
    }
}
