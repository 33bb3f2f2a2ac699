// Stands in for the Syncfusion Blazor link between a toolbar placed in a component's template and that component.
namespace Syncfusion.Blazor
{
    /// <summary>
    /// Cascaded by a component that shows a toolbar template (the grid), so that a toolbar inside the
    /// template can report each item click to it as well (args is the toolbar's click event args).
    /// </summary>
    internal interface IToolbarClickHost
    {
        Task ToolbarItemClickedAsync(object args);
    }
}
