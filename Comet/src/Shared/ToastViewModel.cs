/*
 * Init must run first: it keeps the SfToast and subscribes to the toast stream, so toasts raised
 * before it are never seen. Each message is queued, and ShowNext shows it only when no toast is
 * up. OnToastClosed clears that state and calls ShowNext again. Dispose ends the subscription.
 */
using System.Reactive.Disposables;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Notifications;

namespace Comet.Shared
{
    /// <summary>
    /// Shows the toasts IToastUiService queues, one at a time: the next is shown when the current
    /// one closes.
    /// </summary>
    public class ToastViewModel : ViewModelBase, IToastViewModel
    {
        private readonly IToastUiService toastUiService;
        private readonly CompositeDisposable subscriptionSink = new();
        private readonly Queue<ToastMessage> waiting = new();
        private SfToast toast;
        /// <summary>
        /// True from the hand-off to SfToast until OnToastClosed, and changed only under the lock
        /// on waiting.
        /// </summary>
        private bool showing;

        public ToastViewModel(IToastUiService toastUiService)
        {
            this.toastUiService = toastUiService;
        }

        public void Init(SfToast toast)
        {
            this.toast = toast;
            subscriptionSink.Add(toastUiService.Toasts.Subscribe(OnNextToast));
        }

        public void OnToastClosed()
        {
            lock (waiting)
            {
                showing = false;
            }

            ShowNext();
        }

        private void OnNextToast(ToastMessage message)
        {
            lock (waiting)
            {
                waiting.Enqueue(message);
            }

            ShowNext();
        }

        private void ShowNext()
        {
            ToastMessage message;
            lock (waiting)
            {
                // Checking, dequeuing and setting showing happen in one locked step, so two
                // callers can't both start a toast.
                if (showing || !waiting.TryDequeue(out message))
                {
                    return;
                }

                showing = true;
            }

            var model = new ToastModel
            {
                Title = message.Title,
                Content = message.Content,
                CssClass = $"e-toast-{message.Style.ToString().ToLowerInvariant()}",
                ShowCloseButton = message.ShowCloseButton
            };
            if (message.TimeOut.HasValue)
            {
                model.Timeout = message.TimeOut.Value;
            }

            // Not awaited; the next toast waits for OnToastClosed, not for this task.
            _ = toast.ShowAsync(model);
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }
    }
}
