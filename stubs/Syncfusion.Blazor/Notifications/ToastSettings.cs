// Stand-in for the settings children of Syncfusion.Blazor.Notifications.SfToast: its events, position and show/hide animation.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Notifications
{
    public class ToastEvents : ComponentBase
    {
        [CascadingParameter]
        private SfToast Toast { get; set; }

        /// <summary>
        /// Raised after a toast has hidden, by timeout or by its close button.
        /// </summary>
        [Parameter]
        public EventCallback<ToastCloseArgs> Closed { get; set; }

        protected override void OnInitialized()
        {
            if (Toast != null)
            {
                Toast.Events = this;
            }
        }
    }

    /// <summary>
    /// X is "Left", "Center" or "Right"; Y is "Top" or "Bottom".
    /// </summary>
    public class ToastPosition : ComponentBase
    {
        [CascadingParameter]
        private SfToast Toast { get; set; }

        [Parameter]
        public string X { get; set; }

        [Parameter]
        public string Y { get; set; }

        protected override void OnInitialized()
        {
            if (Toast != null)
            {
                Toast.Position = this;
            }
        }
    }

    public class ToastAnimationSettings : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    /// <summary>
    /// The stand-in shows toasts without animation, so the effect is only kept.
    /// </summary>
    public class ToastShowAnimationSettings : ComponentBase
    {
        [Parameter]
        public ToastEffect Effect { get; set; }
    }

    /// <summary>
    /// The stand-in hides toasts without animation, so the effect is only kept.
    /// </summary>
    public class ToastHideAnimationSettings : ComponentBase
    {
        [Parameter]
        public ToastEffect Effect { get; set; }
    }
}
