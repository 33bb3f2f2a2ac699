// Stand-in for Syncfusion.Blazor.Notifications.SfMessage: shows its content in a box styled by its severity.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Notifications
{
    public class SfMessage : ComponentBase
    {
        [Parameter]
        public MessageSeverity Severity { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"e-message e-{Severity.ToString().ToLowerInvariant()}");
            builder.AddAttribute(2, "role", "alert");
            // The stub shows no severity icon, which Syncfusion's SfMessage shows by default.
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }
    }
}
