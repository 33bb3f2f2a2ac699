/*
 * Renders the Assured Lite review and action page for the investigation id taken from the route.
 * On initialisation it hooks the view model's PropertyChanged to a rerender and then awaits the
 * view model's InitAsync, which loads data and runs the validation checks. Until HasLoaded is true
 * nothing is drawn. After that the page shows either a warning that sends the user back to
 * discovery and analysis, or one root cause card per category.
 */
using Comet.Application.CometLite.CometLiteReviewAndActionsCard;
using Comet.Application.Investigation.Spinner;
using Comet.Common;
using Comet.Model.Models.InvestigationRootCause;
using Comet.Shared;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;

namespace Comet.Application.Assured.AssuredLite.ReviewAndAction;

[HasAssuredPermissions]
[Route("/assured-lite-review-and-action/{InvestigationId:guid}")]
[Layout(typeof(AssuredLiteLayout))]
public class ReviewAndAction : ComponentBase, IDisposable
{
    /// <summary>
    /// Added as a valueless attribute to every element this component writes itself, so the rules
    /// in its scoped stylesheet match them; child components are not given it.
    /// </summary>
    private const string ScopeAttribute = "b-masyn9mwmx";

    [Inject] private ReviewAndActionViewModel ViewModel { get; set; } = null!;

    [Parameter] public Guid InvestigationId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // InvokeAsync runs StateHasChanged on the renderer's dispatcher, which is required when
        // the change is raised from another thread such as an observable callback; any property
        // change the view model raises triggers a rerender.
        ViewModel.PropertyChanged += async (_, _) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        // The handler is attached before this call, so property changes raised while loading
        // already rerender the page.
        await ViewModel.InitAsync(InvestigationId);

        await base.OnInitializedAsync();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        // Disposing the view model ends its service subscriptions.
        ViewModel.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (ViewModel.HasLoaded)
        {
            // If either check fails, only the warning is shown and the early return skips the root
            // cause list; WarningText holds one line for each failed check.
            if (!ViewModel.IsNotepadValid || !ViewModel.IsRootMapValid)
            {
                // Sequence numbers are fixed per source position so the renderer can diff
                // successive renders, so each one must stay constant and unique for its call site.
                __builder.OpenComponent<Warning>(0);
                __builder.AddComponentParameter(1, "Title", "Please complete Discovery and Analysis");
                __builder.AddComponentParameter(2, "Message", ViewModel.WarningText);
                __builder.AddComponentParameter(3, "CssClass", "mx-auto");
                __builder.AddAttribute(4, "Actions", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<SfButton>(5);
                    actions.AddComponentParameter(6, "IsPrimary", true);
                    actions.AddComponentParameter(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.GoToDiscoverAnalyse));
                    actions.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
                    {
                        content.AddContent(9, "Back to Discover and Analyse");
                    }));
                    actions.CloseComponent();
                }));
                __builder.CloseComponent();

                return;
            }

            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "main-body-container");
            __builder.AddAttribute(12, ScopeAttribute);

            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "review-and-action-root-causes-container");
            __builder.AddAttribute(15, ScopeAttribute);

            __builder.OpenElement(16, "h4");
            __builder.AddAttribute(17, "class", "prompt-header-text");
            __builder.AddAttribute(18, ScopeAttribute);
            __builder.AddContent(19, "Please Add Preventive Actions for Each Root Cause");
            __builder.CloseElement();

            __builder.OpenElement(20, "div");
            __builder.AddAttribute(21, "class", "list-container");
            __builder.AddAttribute(22, ScopeAttribute);

            // RootCausesLoaded is false for a null or empty category list, so such a list keeps
            // the spinner showing instead of an empty container.
            if (ViewModel.RootCausesLoaded)
            {
                foreach (List<InvestigationRootCauseCategoryDisplayModel> category in ViewModel.CategorisedRootCauses)
                {
                    // One card is drawn per category list; the same sequence number is reused on
                    // each loop pass, and the diff matches the cards by position.
                    __builder.OpenComponent<CometLiteReviewAndActionsCard>(23);
                    __builder.AddComponentParameter(24, "Category", category);
                    __builder.AddComponentParameter(25, "InvestigationEdit", ViewModel.IsInvestigationEditable);
                    __builder.CloseComponent();
                }
            }
            else
            {
                __builder.OpenComponent<InvestigationSpinner>(26);
                __builder.CloseComponent();
            }

            // Closes the list container, then the root causes container, then the main body
            // container.
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
