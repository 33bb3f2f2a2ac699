// Stand-in for Syncfusion.Blazor.Notifications.SfToast: shows each ToastModel handed to ShowAsync until it times out or is closed, then raises Closed.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Notifications
{
    public class SfToast : ComponentBase, IDisposable
    {
        private readonly List<ToastModel> shown = new();
        private readonly CancellationTokenSource disposed = new();

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal ToastEvents Events { get; set; }

        internal ToastPosition Position { get; set; }

        public async Task ShowAsync(ToastModel toast)
        {
            if (toast == null)
            {
                return;
            }

            this.shown.Add(toast);
            await InvokeAsync(StateHasChanged);
            if (toast.Timeout > 0)
            {
                _ = HideLaterAsync(toast);
            }
        }

        /// <summary>
        /// Hides every toast shown.
        /// </summary>
        public async Task HideAsync()
        {
            foreach (var toast in this.shown.ToList())
            {
                await CloseAsync(toast);
            }
        }

        private async Task HideLaterAsync(ToastModel toast)
        {
            try
            {
                await Task.Delay(toast.Timeout, this.disposed.Token);
            }
            catch (TaskCanceledException)
            {
                return;
            }

            await InvokeAsync(() => CloseAsync(toast));
        }

        private async Task CloseAsync(ToastModel toast)
        {
            if (!this.shown.Remove(toast))
            {
                return;
            }

            StateHasChanged();
            if (Events != null)
            {
                // Only Closed is raised here, and its args carry nothing set; Syncfusion's SfToast
                // also raises events such as Opened when a toast shows.
                await Events.Closed.InvokeAsync(new ToastCloseArgs());
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<SfToast>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", ChildContent);
            builder.CloseComponent();

            if (this.shown.Count == 0)
            {
                return;
            }

            // With no ToastPosition, toasts sit at the bottom centre here, while Syncfusion's
            // SfToast defaults to the top left.
            var horizontal = Position?.X?.ToLowerInvariant() switch
            {
                "left" => "left: 10px;",
                "right" => "right: 10px;",
                _ => "left: 50%; transform: translateX(-50%);"
            };
            var vertical = Position?.Y?.ToLowerInvariant() == "top" ? "top: 10px;" : "bottom: 10px;";

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "e-toast-container");
            builder.AddAttribute(6, "style", $"position: fixed; z-index: 1000; {horizontal} {vertical}");
            foreach (var toast in this.shown)
            {
                builder.OpenElement(7, "div");
                builder.SetKey(toast);
                builder.AddAttribute(8, "class", $"e-toast {toast.CssClass}");
                builder.AddAttribute(9, "role", "alert");
                builder.AddAttribute(10, "style", "min-width: 250px; margin-top: 5px; padding: 8px 12px; background: #fff; border: 1px solid #ccc; box-shadow: 0 2px 6px rgba(0,0,0,.2);");
                if (toast.ShowCloseButton)
                {
                    builder.OpenElement(11, "button");
                    builder.AddAttribute(12, "type", "button");
                    builder.AddAttribute(13, "class", "e-toast-close-icon");
                    builder.AddAttribute(14, "aria-label", "close");
                    builder.AddAttribute(15, "style", "float: right; border: none; background: none;");
                    builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CloseAsync(toast)));
                    builder.AddContent(17, "×");
                    builder.CloseElement();
                }

                if (!string.IsNullOrEmpty(toast.Title))
                {
                    builder.OpenElement(20, "div");
                    builder.AddAttribute(21, "class", "e-toast-title");
                    builder.AddAttribute(22, "style", "font-weight: bold;");
                    builder.AddContent(23, toast.Title);
                    builder.CloseElement();
                }

                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "e-toast-content");
                builder.AddContent(26, toast.Content);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        public void Dispose()
        {
            this.disposed.Cancel();
            this.disposed.Dispose();
        }
    }
}
