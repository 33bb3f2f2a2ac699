/*
 * Guards a page's content. When the view model reports no warning, it renders ChildContent
 * unchanged. Otherwise it replaces the content with a NoResults or Warning panel that carries the
 * view model's title, message and a single primary button.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using System.Threading.Tasks;

namespace Comet.Shared.Components.InvestigationWarningView
{
    public class InvestigationWarningView : ViewBase<InvestigationWarningViewModel>
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override Task OnInitializedAsync() => ViewModel.InitAsync();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Child content has its own sequence number, apart from the 0–4 and 10–14 ranges of
            // the two panels, so the renderer's diff keeps the three branches distinct.
            if (!ViewModel.ShowWarning)
            {
                builder.AddContent(20, ChildContent);
                return;
            }

            // NoResults only picks the panel type; both panels receive identical parameters and
            // the same actions fragment.
            if (ViewModel.NoResults)
            {
                builder.OpenComponent<NoResults>(0);
                builder.AddComponentParameter(1, "Title", ViewModel.Title);
                builder.AddComponentParameter(2, "Message", ViewModel.Message);
                builder.AddComponentParameter(3, "CssClass", "mx-auto");
                builder.AddAttribute(4, "Actions", (RenderFragment)RenderActions);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<Warning>(10);
                builder.AddComponentParameter(11, "Title", ViewModel.Title);
                builder.AddComponentParameter(12, "Message", ViewModel.Message);
                builder.AddComponentParameter(13, "CssClass", "mx-auto");
                builder.AddAttribute(14, "Actions", (RenderFragment)RenderActions);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Sequence numbers here are local to the fragment's own builder. The click calls
        /// ViewModel.Navigate, whose target and label the view model chose in its last evaluation.
        /// </summary>
        private void RenderActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfButton>(0);
            builder.AddComponentParameter(1, "IsPrimary", true);
            builder.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Navigate));
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, ViewModel.ButtonLabel)));
            builder.CloseComponent();
        }
    }
}
