/*
 * Turns each toast request into a ToastMessage pushed through a Subject, which every subscriber,
 * such as ToastViewModel, receives in order. A Subject keeps no history, so a toast sent before
 * anyone subscribes is never seen.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Common.Enums;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services
{
    public class ToastUiService : IToastUiService, IUiService
    {
        #region Fields
        private readonly Subject<ToastMessage> toastsSubject = new Subject<ToastMessage>();
        #endregion

        #region Properties
        /// <summary>
        /// AsObservable hides the subject, so subscribers can't push into it or complete it.
        /// </summary>
        public IObservable<ToastMessage> Toasts => toastsSubject.AsObservable();
        #endregion

        #region Methods
        /// <summary>
        /// A null timeOut leaves the display time to the viewer; the four helpers below only fix
        /// the style.
        /// </summary>
        public void ShowToast(string title, string content, ToastEnum.ToastStyle style = ToastEnum.ToastStyle.Success, bool showCloseButton = false, int? timeOut = null)
        {
            toastsSubject.OnNext(new ToastMessage(title, content, style, showCloseButton, timeOut));
        }

        public void ShowSuccess(string title, string content) => ShowToast(title, content, ToastEnum.ToastStyle.Success);

        public void ShowInfo(string title, string content) => ShowToast(title, content, ToastEnum.ToastStyle.Info);

        public void ShowWarning(string title, string content) => ShowToast(title, content, ToastEnum.ToastStyle.Warning);

        public void ShowError(string title, string content) => ShowToast(title, content, ToastEnum.ToastStyle.Error);
        #endregion
    }
}
