/*
 * Renders a bar showing how many findings are selected, with a button that sends them for
 * investigation, and draws nothing while Visible is false. The count and the click action come
 * from the injected SelectedFindingsBarViewModel: OnInitialized hooks its PropertyChanged to
 * re-render and then calls Init, and Dispose disposes it.
 */
using System.ComponentModel;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Application.Assured.SelectedFindingsBar
{
    [Layout(typeof(MainLayout))]
    public class SelectedFindingsBar : ComponentBase, IDisposable
    {
        [Inject]
        private SelectedFindingsBarViewModel ViewModel { get; set; }

        [Parameter]
        public bool Visible { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (Visible)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "selected-findings");
                __builder.AddAttribute(2, "b-hu0e4cjf28");
                __builder.OpenElement(3, "div");
                __builder.AddAttribute(4, "b-hu0e4cjf28");
                __builder.AddContent(5, ViewModel.Count);
                // Exactly one gives "finding"; zero or more than one gives "findings", e.g. "0
                // findings selected".
                if (ViewModel.Count == 1)
                {
                    __builder.AddMarkupContent(6, "<span b-hu0e4cjf28> finding</span>");
                }
                else
                {
                    __builder.AddMarkupContent(7, "<span b-hu0e4cjf28> findings</span>");
                }
                __builder.AddMarkupContent(8, "            selected\r\n        ");
                __builder.CloseElement();
                __builder.AddMarkupContent(9, "\r\n        ");
                __builder.AddMarkupContent(10, "<div class=\"flex-grow-1\" b-hu0e4cjf28>&nbsp;</div>\r\n        ");
                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "class", "send-button");
                // Clicking the send button awaits ViewModel.CreateHoldingInvestigation.
                __builder.AddAttribute(13, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ViewModel.CreateHoldingInvestigation)));
                __builder.AddAttribute(14, "b-hu0e4cjf28");
                __builder.AddMarkupContent(15, " Select for investigation <i class=\"fas fa-share-square\" b-hu0e4cjf28></i>");
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        protected override void OnInitialized()
        {
            // Count changes arrive from the view model's subscription, so StateHasChanged goes
            // through InvokeAsync to run on the component's renderer context.
            ViewModel.PropertyChanged += new PropertyChangedEventHandler(async (sender, e) => { await InvokeAsync(StateHasChanged); });
            // Init is called after the handler is attached, so a count delivered during
            // subscription already triggers a render.
            ViewModel.Init();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            ViewModel.Dispose();
        }
    }
}
