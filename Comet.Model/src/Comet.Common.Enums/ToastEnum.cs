/*
 * Names the four looks a toast can take, from success to error.
 */
namespace Comet.Common.Enums
{
    public static class ToastEnum
    {
        public enum ToastStyle
        {
            Success,
            Info,
            Warning,
            Error
        }
    }
}
