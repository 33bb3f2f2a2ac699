using Comet.Common.Enums;

namespace Comet.Services.Interface
{
    /// <summary>
    /// One toast as IToastUiService queues it; a null TimeOut leaves the toast's own default.
    /// </summary>
    public record ToastMessage(string Title, string Content, ToastEnum.ToastStyle Style, bool ShowCloseButton, int? TimeOut);
}
