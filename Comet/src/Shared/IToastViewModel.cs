/*
 * Takes the SfToast to show toasts through and is told when a toast closes.
 */
using Syncfusion.Blazor.Notifications;

namespace Comet.Shared
{
    public interface IToastViewModel : IDisposable
    {
        void Init(SfToast toast);
        void OnToastClosed();
    }
}
