// Stand-in for the models and enums of Syncfusion.Blazor.Notifications: ToastModel (what SfToast.ShowAsync is handed), ToastCloseArgs (what Closed reports), ToastEffect and MessageSeverity.
namespace Syncfusion.Blazor.Notifications
{
    public class ToastModel
    {
        public string Title { get; set; }

        public string Content { get; set; }

        public string CssClass { get; set; }

        /// <summary>
        /// Milliseconds before the toast hides itself; 0 keeps it until closed.
        /// </summary>
        public int Timeout { get; set; } = 5000;

        public bool ShowCloseButton { get; set; }
    }

    public class ToastCloseArgs
    {
    }

    public enum ToastEffect
    {
        None
    }

    public enum MessageSeverity
    {
        Info
    }
}
