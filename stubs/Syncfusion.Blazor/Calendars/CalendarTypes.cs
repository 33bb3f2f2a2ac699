// Stands in for the Syncfusion Blazor types of Syncfusion.Blazor.Calendars used by the client: CalendarView and the picker event args.
namespace Syncfusion.Blazor.Calendars
{
    public enum CalendarView
    {
        Month,
        Year
    }

    public class ChangedEventArgs<TValue>
    {
        public TValue Value { get; set; }
    }

    public class ChangeEventArgs<TValue>
    {
        public TValue Value { get; set; }
    }

    public class SelectedEventArgs<TValue>
    {
        public TValue Value { get; set; }
    }
}
