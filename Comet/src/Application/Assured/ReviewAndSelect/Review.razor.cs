/*
 * Renders the findings review page for one audit. The component subscribes to the view model's
 * PropertyChanged and then calls InitAsync. While the view model reports IsLoading, nothing is
 * rendered. After that, the toolbar area shows one of three outcomes. It shows a notice when
 * questions remain unanswered, or a notice when there are no findings. Otherwise it shows the
 * findings sections with filters on and review enabled only for an editable audit. The
 * selected-findings bar is rendered below in every loaded case, visible when at least one finding
 * is selected.
 */
using Comet.Common;
using Comet.Shared;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;

namespace Comet.Application.Assured.ReviewAndSelect
{
    /// <summary>
    /// The page matches only when the AuditId segment parses as a guid.
    /// </summary>
    [Route("/assured/review/{AuditId:guid}")]
    [Layout(typeof(AuditLayout))]
    [HasAssuredPermissions]
    public class Review : ComponentBase, IDisposable
    {
        [Parameter]
        public Guid AuditId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The async lambda is an event handler, so it returns void. InvokeAsync runs
            // StateHasChanged on the renderer's dispatcher.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(AuditId);
        }

        public void Dispose()
        {
            ViewModel.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // While loading, the render is empty rather than a spinner.
            if (ViewModel.IsLoading)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "sid-grid");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "sid-grid-toolbar");

            // The unanswered-questions check comes first. For example, an audit with findings but
            // one unanswered question still shows this notice.
            if (!ViewModel.AllQuestionsAnswered)
            {
                builder.OpenComponent<NoResults>(4);
                builder.AddComponentParameter(5, "ResultType", "Questions");
                builder.AddComponentParameter(6, "Message", "All questions must be marked as complete before reviewing findings");
                builder.AddComponentParameter(7, "CssClass", "mx-auto");
                builder.AddAttribute(8, "Actions", BackToFindingsAction);
                builder.CloseComponent();
            }
            else if (!ViewModel.AuditHasFindings)
            {
                builder.OpenComponent<NoResults>(9);
                builder.AddComponentParameter(10, "ResultType", "Findings");
                builder.AddComponentParameter(11, "Message", "There are no findings to be reviewed.");
                builder.AddComponentParameter(12, "CssClass", "mx-auto");
                builder.AddAttribute(13, "Actions", BackToFindingsAction);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<AuditFindings.Sections.AuditSections>(14);
                builder.AddComponentParameter(15, "FiltersEnabled", true);
                builder.AddComponentParameter(16, "ReviewEnabled", ViewModel.AuditIsEdit);
                // Completing findings is switched off here, while reviewing depends on
                // AuditIsEdit.
                builder.AddComponentParameter(17, "CompleteEnabled", false);
                builder.AddComponentParameter(18, "FooterShown", ViewModel.SelectedFindingBarVisible);
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();

            // This sits outside both divs and after the three-way choice, so it is emitted
            // whatever the grid area shows.
            builder.OpenComponent<SelectedFindingsBar.SelectedFindingsBar>(19);
            builder.AddComponentParameter(20, "Visible", ViewModel.SelectedFindingBarVisible);
            builder.CloseComponent();
        }

        /// <summary>
        /// Both notices share this button, which returns to the audit's findings step.
        /// </summary>
        private RenderFragment BackToFindingsAction => actions =>
        {
            actions.OpenComponent<SfButton>(0);
            actions.AddComponentParameter(1, "IsPrimary", true);
            actions.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToAuditFindings));
            actions.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Back to Findings")));
            actions.CloseComponent();
        };

        [Inject]
        ReviewViewModel ViewModel { get; set; }
    }
}
