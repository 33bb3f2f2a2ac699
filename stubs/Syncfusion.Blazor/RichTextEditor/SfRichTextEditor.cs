// Stand-in for Syncfusion.Blazor.RichTextEditor.SfRichTextEditor: edits its Value as text in a textarea, binds it, and raises ValueChange after an idle pause or on leaving.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.RichTextEditor
{
    public class SfRichTextEditor : ComponentBase, IDisposable
    {
        private CancellationTokenSource idle;
        private string savedValue;
        private string typedValue;

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        /// <summary>
        /// EditorMode is never read here; Syncfusion's SfRichTextEditor uses it to switch between
        /// HTML and Markdown editing.
        /// </summary>
        [Parameter]
        public EditorMode EditorMode { get; set; }

        /// <summary>
        /// With this set, ValueChange is raised SaveInterval milliseconds after the last keystroke.
        /// </summary>
        [Parameter]
        public bool AutoSaveOnIdle { get; set; }

        [Parameter]
        public int SaveInterval { get; set; } = 10000;

        [Parameter]
        public bool Enabled { get; set; } = true;

        [Parameter]
        public bool Readonly { get; set; }

        [Parameter]
        public string CssClass { get; set; }

        [Parameter]
        public string Width { get; set; }

        /// <summary>
        /// The stand-in keeps the value as typed, so this is only kept.
        /// </summary>
        [Parameter]
        public bool EnableXhtml { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal RichTextEditorEvents Events { get; set; }

        internal RichTextEditorInlineMode InlineMode { get; set; }

        protected override void OnParametersSet()
        {
            // A value that was not typed here came from the caller and counts as saved.
            if (Value != this.typedValue)
            {
                this.savedValue = Value;
            }
        }

        private async Task OnInputAsync(ChangeEventArgs args)
        {
            Value = args.Value?.ToString();
            this.typedValue = Value;
            await ValueChanged.InvokeAsync(Value);
            if (AutoSaveOnIdle)
            {
                this.idle?.Cancel();
                this.idle = new CancellationTokenSource();
                _ = SaveWhenIdleAsync(this.idle.Token);
            }
        }

        private async Task SaveWhenIdleAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(SaveInterval, token);
            }
            catch (TaskCanceledException)
            {
                return;
            }

            await InvokeAsync(RaiseValueChangeAsync);
        }

        private async Task RaiseValueChangeAsync()
        {
            this.idle?.Cancel();
            if (Value == this.savedValue)
            {
                return;
            }

            this.savedValue = Value;
            if (Events != null)
            {
                await Events.ValueChange.InvokeAsync(new ValueChangeEventArgs { Value = Value });
            }
        }

        private async Task OnDropAsync(DragEventArgs args)
        {
            if (Events != null && args.DataTransfer?.Files?.Length > 0)
            {
                await Events.OnImageDrop.InvokeAsync(new BeforeImageDropEventArgs());
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<SfRichTextEditor>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", ChildContent);
            builder.CloseComponent();

            var inline = InlineMode?.Enable == true;
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", $"e-richtexteditor {CssClass}");
            builder.AddAttribute(6, "style", $"width: {Width ?? "100%"};");
            // A plain textarea stands where Syncfusion's toolbar and formatted editing area would
            // be, so markup in Value shows as raw text and inline mode only drops the border.
            builder.OpenElement(7, "textarea");
            builder.AddAttribute(8, "class", "e-rte-content");
            builder.AddAttribute(9, "style", inline ? "width: 100%; border: none; resize: vertical;" : "width: 100%; min-height: 6em; resize: vertical;");
            builder.AddAttribute(10, "value", Value);
            builder.AddAttribute(11, "disabled", !Enabled);
            builder.AddAttribute(12, "readonly", Readonly);
            builder.AddAttribute(13, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInputAsync));
            builder.AddAttribute(14, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, RaiseValueChangeAsync));
            builder.AddAttribute(15, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, OnDropAsync));
            // Dropped files are never inserted, so the browser must not open them either.
            builder.AddEventPreventDefaultAttribute(16, "ondrop", true);
            builder.CloseElement();
            builder.CloseElement();
        }

        public void Dispose()
        {
            this.idle?.Cancel();
        }
    }
}
