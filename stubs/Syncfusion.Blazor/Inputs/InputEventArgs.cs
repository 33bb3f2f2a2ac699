// Stands in for the Syncfusion Blazor event-args types of the text box (Syncfusion.Blazor.Inputs).
namespace Syncfusion.Blazor.Inputs
{
    public class ChangedEventArgs
    {
        public string Value { get; set; }
    }

    public class InputEventArgs
    {
        public string Value { get; set; }
    }

    public class FocusOutEventArgs
    {
        public string Value { get; set; }
    }
}
