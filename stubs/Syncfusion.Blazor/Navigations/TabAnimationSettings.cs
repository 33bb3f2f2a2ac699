// Stands in for the Syncfusion Blazor TabAnimationSettings, TabAnimationPrevious and TabAnimationNext: the tab's switch effects (the stand-in switches without animation).
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Navigations
{
    public class TabAnimationSettings : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, this.ChildContent);
    }

    public class TabAnimationPrevious : ComponentBase
    {
        [Parameter]
        public AnimationEffect Effect { get; set; }
    }

    public class TabAnimationNext : ComponentBase
    {
        [Parameter]
        public AnimationEffect Effect { get; set; }
    }
}
