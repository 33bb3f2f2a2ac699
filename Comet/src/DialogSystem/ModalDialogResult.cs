namespace Comet.DialogSystem
{
    /// <summary>
    /// What a dialog hands back when it closes: Cancelled, or the Data it was closed with.
    /// </summary>
    public class ModalDialogResult
    {
        private ModalDialogResult(object data, bool cancelled)
        {
            Data = data;
            Cancelled = cancelled;
        }

        public object Data { get; }

        public bool Cancelled { get; }

        public static ModalDialogResult Ok() => new ModalDialogResult(null, false);

        public static ModalDialogResult Ok<T>(T data) => new ModalDialogResult(data, false);

        public static ModalDialogResult Cancel() => new ModalDialogResult(null, true);

        /// <summary>
        /// The data the dialog closed with, as T; default when it holds none of that type.
        /// </summary>
        public T GetResult<T>() => Data is T data ? data : default;
    }
}
