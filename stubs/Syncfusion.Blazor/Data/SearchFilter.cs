// Stands in for the Syncfusion Blazor SearchFilter of a DataManagerRequest.
namespace Syncfusion.Blazor.Data
{
    public class SearchFilter
    {
        public List<string> Fields { get; set; }

        public string Key { get; set; }

        /// <summary>Lower-case operator name, "contains" for a grid search.</summary>
        public string Operator { get; set; }

        public bool IgnoreCase { get; set; }
    }
}
