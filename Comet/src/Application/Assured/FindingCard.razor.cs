/*
 * Shows one audit finding by copying its parameters into an injected view model and re-rendering
 * whenever that view model reports a property change. OnInitialized hooks the change notification
 * and seeds the state, and OnParametersSet refreshes it on each parameter update.
 */
using Comet.Application.Assured;
using Comet.Model.AuditSectionQuestionFinding;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Application.Assured
{
    [Layout(typeof(Shared.MainLayout))]
    public partial class FindingCard : ComponentBase
    {
        [Parameter]
        public AuditSectionQuestionFindingModel Finding { get; set; }
        
        [Parameter]
        public string CssClass { get; set; }
        
        [Parameter]
        public bool IsReview { get; set; }
        
        [Parameter]
        public bool IsAnalysis { get; set; }
        
        [Parameter]
        public bool CanDelete { get; set; }
        
        [Parameter]
        public EventCallback<AuditSectionQuestionFindingModel> OnFindingDeleted { get; set; }
        
        [Inject]
        private FindingCardViewModel ViewModel { get; set; }
        
        protected override void OnInitialized()
        {
            // InvokeAsync runs StateHasChanged on the renderer's context, so notifications raised
            // off that context still redraw the card.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            ViewModel.SetState(Finding, CssClass, IsReview, IsAnalysis, CanDelete);
        }
        
        protected override void OnParametersSet()
        {
            // Blazor also calls this right after OnInitialized, so the first render sets state
            // twice; later calls pick up new values from the parent.
            ViewModel.SetState(Finding, CssClass, IsReview, IsAnalysis, CanDelete);
        }
    }
}
