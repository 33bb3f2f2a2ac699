using System;
using System.Threading.Tasks;

namespace Comet.DialogSystem
{
    /// <summary>
    /// One open dialog. The dialog component gets it as its ModalDialogReference parameter and
    /// closes itself through Close or Cancel; the opener awaits DialogResult.
    /// </summary>
    public class ModalDialogReference
    {
        private readonly TaskCompletionSource<ModalDialogResult> resultSource = new TaskCompletionSource<ModalDialogResult>();
        private readonly Action<ModalDialogReference> onClosed;

        internal ModalDialogReference(Type componentType, ModalDialogParameters parameters, Action<ModalDialogReference> onClosed)
        {
            ComponentType = componentType;
            Parameters = parameters;
            this.onClosed = onClosed;
        }

        internal Type ComponentType { get; }

        internal ModalDialogParameters Parameters { get; }

        public Task<ModalDialogResult> DialogResult => resultSource.Task;

        public void Close()
        {
            Close(ModalDialogResult.Ok());
        }

        public void Close(ModalDialogResult result)
        {
            // A second close of the same dialog is ignored.
            if (resultSource.TrySetResult(result))
            {
                onClosed(this);
            }
        }

        public void Cancel()
        {
            Close(ModalDialogResult.Cancel());
        }
    }
}
