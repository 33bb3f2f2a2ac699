/*
 * Renders the detail view of one review or approval entry for a lite investigation, identified by
 * both the investigation id and the review id in the route. It loads the shared view model from
 * the investigation id alone. It then renders nothing before initialisation, and a warning with a
 * back-to-step-one button when approval is off. Otherwise it renders the shared
 * ReviewAndApprovalDetail component, optionally preceded by an error panel. The review id goes
 * straight from the route to that component, together with the approval, review and module
 * administrator permission sets.
 */
using Comet.Application.Investigation.CometLiteReviewAndApproval;
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Model.Investigation;
using Comet.Shared;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;

namespace Comet.Application.Assured.AssuredLite.AssuredLiteReviewAndApproval;

[HasInvestigationPermissions]
[Route("/assured-review-and-approval-lite/{InvestigationId:guid}/detail/{ReviewId:guid}")]
[Layout(typeof(AssuredLiteLayout))]
public class AssuredLiteReviewAndApprovalDetail : ViewBase<CometLiteReviewAndApprovalViewModel>
{
    [Parameter]
    public Guid InvestigationId { get; set; }
    [Parameter]
    public Guid ReviewId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // ReviewId takes no part in loading; only the investigation is loaded here.
        await ViewModel.InitAsync(InvestigationId);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The first render happens while InitAsync is still being awaited, before Investigation
        // can be read.
        if (!ViewModel.IsInitialized)
        {
            return;
        }

        if (!ViewModel.ShowApproval)
        {
            // When approval is off, the warning stands in for the whole page and nothing after it
            // renders.
            builder.OpenComponent<Warning>(23);
            builder.AddComponentParameter(24, "Title", "Approval Disabled");
            builder.AddComponentParameter(25, "Message", "Approval workflow is currently disabled.");
            builder.AddComponentParameter(26, "CssClass", "mx-auto");
            builder.AddAttribute(27, "Actions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<SfButton>(28);
                actions.AddComponentParameter(29, "IsPrimary", true);
                actions.AddComponentParameter(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToStepOne));
                actions.AddAttribute(31, "ChildContent", (RenderFragment)(content => content.AddContent(32, "Back to Step 1")));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        if (ViewModel.InfoPanelIsVisible)
        {
            // Two nested padded divs wrap the panel, which shows only the first checklist entry.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "padding: 0 12px 0 12px;");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "style", "padding: 0 12px 0 12px;");
            builder.OpenComponent<Comet.Shared.Components.InfoPanel.InfoPanel>(4);
            builder.AddComponentParameter(5, "Type", "error");
            builder.AddComponentParameter(6, "Content", ViewModel.Checklist[0]);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Sequence numbers 7–22 follow the panel's 0–6, and the warning branch uses 23–32, so no
        // two call sites share a number.
        builder.OpenElement(7, "div");
        builder.OpenComponent<Comet.Shared.Components.ReviewAndApproval.ReviewAndApprovalDetail<InvestigationModel>>(8);
        builder.AddComponentParameter(9, "ApprovalRequired", ViewModel.ShowApproval);
        builder.AddComponentParameter(10, "ReviewRequired", ViewModel.ShowReview);
        builder.AddComponentParameter(11, "IsEdit", ViewModel.IsEdit);
        // CanReview comes from the view model. The permission sets below are fixed casts of
        // InvestigatePermissions values.
        builder.AddComponentParameter(12, "CanReview", ViewModel.CanReview);
        builder.AddComponentParameter(13, "Complete", ViewModel.Complete);
        builder.AddComponentParameter(14, "ReviewId", ReviewId);
        builder.AddComponentParameter(15, "EntityId", ViewModel.Investigation.InvestigationId);
        builder.AddComponentParameter(16, "ApprovalPermission", (PermissionSet)InvestigatePermissions.Approve);
        builder.AddComponentParameter(17, "ReviewPermission", (PermissionSet)InvestigatePermissions.Review);
        builder.AddComponentParameter(18, "ModuleAdminPermission", (PermissionSet)InvestigatePermissions.ModuleAdministrator);
        builder.AddComponentParameter(19, "IncidentType", ViewModel.Investigation.Type);
        builder.AddComponentParameter(20, "NavigationPrefix", "assured-");
        builder.AddComponentParameter(21, "CheckRequirements", ViewModel.CheckRequirements);
        builder.AddComponentParameter(22, "IsCometLite", true);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
