/*
 * Blazor page that shows the review-and-approval detail for one investigation. Nothing renders
 * until the injected view model reports it is initialized. After that, the page shows one of two
 * things. When approval is enabled, it shows the shared review-and-approval detail component,
 * configured from the view model's flags and the investigate permissions, with an error panel
 * above it when needed. Otherwise it shows a warning whose button sends the user back to step one.
 * Initialization hooks view-model change notifications to re-render, then loads the investigation.
 */
using Comet.Common.Permissions;
using Comet.Common;
using Comet.Model.Investigation;
using Comet.Shared.Components;
using Comet.Shared.Components.InfoPanel;
using Comet.Shared.Components.ReviewAndApproval;
using Comet.Application.Investigation.InvestigationLayout;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval;

namespace Comet.Application.Investigation.InvestigationReviewAndApproval;

[HasInvestigationPermissions]
[Layout(typeof(InvestigationLayout.InvestigationLayout))]
[Route("/review-and-approval/{InvestigationId:guid}/detail/{ReviewId:guid}")]
public class InvestigationReviewAndApprovalDetail : ComponentBase, IDisposable
{
    [Inject] private InvestigationReviewAndApprovalViewModel ViewModel { get; set; }
    [Parameter]
    public Guid InvestigationId { get; set; }
    [Parameter]
    public Guid ReviewId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returning here leaves the page empty until InitAsync finishes; a later PropertyChanged
        // notification triggers the render that shows content.
        if (!ViewModel.IsInitialized)
        {
            return;
        }

        if (ViewModel.ShowApproval)
        {
            if (ViewModel.InfoPanelVisible)
            {
                // Sequence numbers are fixed literals so Blazor's diffing can match each element
                // across renders, and each must stay unique within this method.
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "style", "padding: 0 12px 0 12px;");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "style", "padding: 0 12px 0 12px;");
                builder.OpenComponent<InfoPanel>(4);
                builder.AddComponentParameter(5, "Type", "error");
                // Only the first checklist entry is shown, read at index 0, so this branch relies
                // on the checklist holding an entry whenever the panel is visible.
                builder.AddComponentParameter(6, "Content", ViewModel.Checklist[0]);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(7, "div");
            builder.OpenComponent<ReviewAndApprovalDetail<InvestigationModel>>(8);
            builder.AddComponentParameter(9, "ApprovalRequired", ViewModel.ShowApproval);
            builder.AddComponentParameter(10, "ReviewRequired", ViewModel.ShowReview);
            builder.AddComponentParameter(11, "IsEdit", ViewModel.IsEdit);
            builder.AddComponentParameter(12, "CanReview", ViewModel.CanReview);
            builder.AddComponentParameter(13, "Complete", ViewModel.Complete);
            builder.AddComponentParameter(14, "ReviewId", ReviewId);
            builder.AddComponentParameter(15, "EntityId", ViewModel.InvestigationModel.InvestigationId);
            // The shared component takes PermissionSet values, so each investigate permission is
            // cast before being passed.
            builder.AddComponentParameter(16, "ApprovalPermission", (PermissionSet)InvestigatePermissions.Approve);
            builder.AddComponentParameter(17, "ReviewPermission", (PermissionSet)InvestigatePermissions.Review);
            builder.AddComponentParameter(18, "ModuleAdminPermission", (PermissionSet)InvestigatePermissions.ModuleAdmin);
            builder.AddComponentParameter(19, "IncidentType", ViewModel.InvestigationModel.Type);
            builder.AddComponentParameter(20, "NavigationPrefix", "/");
            // The method group is assigned to a Func<Task> so the factory picks the async
            // overload. The callback is created with this page as receiver, so the page re-renders
            // after the reload.
            Func<Task> reloadInvestigation = ViewModel.ReloadInvestigation;
            builder.AddComponentParameter(21, "ReloadEntity", EventCallback.Factory.Create(this, reloadInvestigation));
            builder.AddComponentParameter(22, "CheckRequirements", ViewModel.CheckRequirements);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<Warning>(23);
            builder.AddComponentParameter(24, "Title", ReviewAndApproval.ApprovalDisabled);
            builder.AddComponentParameter(25, "Message", ReviewAndApproval.ApprovalWorkflowDisabled);
            builder.AddComponentParameter(26, "CssClass", "mx-auto");
            builder.AddComponentParameter(27, "Actions", (RenderFragment)RenderWarningActions);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Builds the content passed to the warning's Actions slot. Its sequence numbers continue from
    /// BuildRenderTree but belong to their own builder.
    /// </summary>
    private void RenderWarningActions(RenderTreeBuilder builder)
    {
        // Typed as Action so Create<MouseEventArgs> binds the parameterless overload and ignores
        // the mouse event data.
        System.Action navigateToStepOne = ViewModel.NavigateToStepOne;
        builder.OpenComponent<SfButton>(28);
        builder.AddComponentParameter(29, "IsPrimary", true);
        builder.AddComponentParameter(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, navigateToStepOne));
        builder.AddComponentParameter(31, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(32, ReviewAndApproval.BackToStep1);
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {

        // The handler is attached before InitAsync, so changes raised during loading still
        // re-render the page. InvokeAsync moves StateHasChanged onto the renderer's context.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            // State has changed
            await InvokeAsync(StateHasChanged);
        };
        await ViewModel.InitAsync(InvestigationId);
    }

    /// <summary>
    /// Disposes the injected view model together with the page; the null-conditional skips the call
    /// when no view model was set.
    /// </summary>
    public void Dispose()
    {
        ViewModel?.Dispose();
    }
}
