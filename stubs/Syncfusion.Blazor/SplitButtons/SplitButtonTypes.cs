// Stands in for the Syncfusion Blazor types of Syncfusion.Blazor.SplitButtons used by the client: SplitButtonIconPosition and MenuEventArgs.
namespace Syncfusion.Blazor.SplitButtons
{
    public enum SplitButtonIconPosition
    {
        Left,
        Top
    }

    public class MenuEventArgs
    {
        /// <summary>The picked menu item.</summary>
        public DropDownMenuItem Item { get; set; }
    }
}
