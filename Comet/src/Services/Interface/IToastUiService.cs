using Comet.Common.Enums;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Queues toasts for the Toast component, which shows them through its view model.
    /// </summary>
    public interface IToastUiService
    {
        IObservable<ToastMessage> Toasts { get; }

        void ShowToast(string title, string content, ToastEnum.ToastStyle style = ToastEnum.ToastStyle.Success, bool showCloseButton = false, int? timeOut = null);
        void ShowSuccess(string title, string content);
        void ShowInfo(string title, string content);
        void ShowWarning(string title, string content);
        void ShowError(string title, string content);
    }
}
