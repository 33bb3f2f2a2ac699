// Stands in for the Syncfusion Blazor Grids PredicateModel<T>: the value a column FilterTemplate edits.
namespace Syncfusion.Blazor.Grids
{
    public class PredicateModel<T>
    {
        public T Value { get; set; }
    }
}
