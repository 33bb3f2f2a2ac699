/*
 * Holds the settings for one dialog: title, body text, modality, button captions, size, and the
 * callbacks for OK and Cancel.
 */
using System;

namespace Comet.Services;

public class DialogOptions
{
    public string OkText { get; set; } = "OK";
    public string CancelText { get; set; } = "Cancel";

    public int Height { get; set; } = 400;
    public int Width { get; set; } = 250;

    /// <summary>
    /// IsModal defaults to true. Captions and size keep their initializer values unless set after
    /// construction.
    /// </summary>
    public DialogOptions(string title, string content, bool isModal = true)
    {
        Title = title;
        Content = content;
        IsModal = isModal;
    }

    public bool IsModal { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public Action OnOk { get; set; }   // Callback when OK is pressed
    public Action OnCancel { get; set; } // Callback when Cancel is pressed
}
