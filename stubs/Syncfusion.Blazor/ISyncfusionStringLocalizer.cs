// Stands in for the Syncfusion Blazor ISyncfusionStringLocalizer interface (texts of the components by key, e.g. "Grid_Search").
namespace Syncfusion.Blazor
{
    public interface ISyncfusionStringLocalizer
    {
        /// <summary>The text for a key such as "Grid_EmptyRecord", or null when there is none.</summary>
        string GetText(string key);
    }
}
