// Stands in for the Syncfusion Blazor Sort descriptor of a DataManagerRequest.
namespace Syncfusion.Blazor.Data
{
    public class Sort
    {
        /// <summary>Field name.</summary>
        public string Name { get; set; }

        /// <summary>"ascending" or "descending".</summary>
        public string Direction { get; set; }
    }
}
