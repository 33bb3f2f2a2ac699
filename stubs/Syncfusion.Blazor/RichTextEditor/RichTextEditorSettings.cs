// Stand-in for the settings children of Syncfusion.Blazor.RichTextEditor.SfRichTextEditor: inline mode, toolbar, paste clean-up and events.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.RichTextEditor
{
    public class RichTextEditorInlineMode : ComponentBase
    {
        [CascadingParameter]
        private SfRichTextEditor Editor { get; set; }

        [Parameter]
        public bool Enable { get; set; }

        protected override void OnInitialized()
        {
            if (Editor != null)
            {
                Editor.InlineMode = this;
            }
        }
    }

    /// <summary>
    /// The stand-in edits plain text and shows no toolbar, so these are only kept.
    /// </summary>
    public class RichTextEditorToolbarSettings : ComponentBase
    {
        [Parameter]
        public bool Enable { get; set; } = true;

        [Parameter]
        public List<ToolbarItemModel> Items { get; set; }
    }

    /// <summary>
    /// The stand-in takes no pasted markup, so these are only kept.
    /// </summary>
    public class RichTextEditorPasteCleanupSettings : ComponentBase
    {
        [Parameter]
        public string[] DeniedTags { get; set; }

        [Parameter]
        public string[] AllowedStyleProperties { get; set; }
    }

    public class RichTextEditorEvents : ComponentBase
    {
        [CascadingParameter]
        private SfRichTextEditor Editor { get; set; }

        [Parameter]
        public EventCallback<BeforeImageDropEventArgs> OnImageDrop { get; set; }

        [Parameter]
        public EventCallback<ValueChangeEventArgs> ValueChange { get; set; }

        protected override void OnInitialized()
        {
            if (Editor != null)
            {
                Editor.Events = this;
            }
        }
    }
}
