// Stand-in for the models, enums and event args of Syncfusion.Blazor.RichTextEditor: toolbar items and commands, editor mode, value-change and image-drop args.
namespace Syncfusion.Blazor.RichTextEditor
{
    public enum EditorMode
    {
        HTML,
        Markdown
    }

    public enum ToolbarCommand
    {
        Bold,
        Italic,
        Underline,
        StrikeThrough,
        OrderedList,
        UnorderedList,
        Outdent,
        CreateLink,
        Image,
        Undo,
        FontColor
    }

    public class ToolbarItemModel
    {
        public ToolbarCommand Command { get; set; }
    }

    /// <summary>
    /// Raised by ValueChange with the editor's value once editing pauses or ends.
    /// </summary>
    public class ValueChangeEventArgs
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Raised when files are dropped on the editor; the stand-in inserts no images either way.
    /// </summary>
    public class BeforeImageDropEventArgs
    {
        public bool Cancel { get; set; }
    }
}
