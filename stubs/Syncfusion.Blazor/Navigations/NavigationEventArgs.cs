// Stands in for the Syncfusion Blazor event-args types of Syncfusion.Blazor.Navigations (toolbar, tab and context menu).
namespace Syncfusion.Blazor.Navigations
{
    public class ClickEventArgs
    {
        /// <summary>The clicked toolbar item.</summary>
        public ToolbarItem Item { get; set; }
    }

    public class SelectingEventArgs
    {
        /// <summary>Set by a handler to keep the current tab.</summary>
        public bool Cancel { get; set; }

        public int SelectingIndex { get; set; }

        public bool IsSwiped { get; set; }
    }

    public class SelectEventArgs
    {
        public int SelectedIndex { get; set; }
    }

    public class MenuEventArgs<TValue>
    {
        public TValue Item { get; set; }
    }
}
