// Stands in for the Syncfusion Blazor event-args types of Syncfusion.Blazor.DropDowns.
namespace Syncfusion.Blazor.DropDowns
{
    public class ChangeEventArgs<TValue, TItem>
    {
        public TValue Value { get; set; }

        public TItem ItemData { get; set; }

        public TItem PreviousItemData { get; set; }
    }

    public class MultiSelectChangeEventArgs<TValue>
    {
        public TValue Value { get; set; }
    }

    public class SelectEventArgs<TItem>
    {
        public TItem ItemData { get; set; }
    }

    public class RemoveEventArgs<TItem>
    {
        public TItem ItemData { get; set; }
    }

    public class FilteringEventArgs
    {
        public string Text { get; set; }

        /// <summary>Set by a handler that filters through FilterAsync itself.</summary>
        public bool PreventDefaultAction { get; set; }
    }

    public class PopupEventArgs
    {
    }

    public class ClosedEventArgs
    {
    }
}
