/*
 * Routed page for one review within a lite investigation, taking both the investigation GUID and
 * the review GUID from the URL. It loads the investigation through the same view model as the step
 * page and waits for it. It then renders either the shared review-and-approval detail component
 * for that review, with an error panel for the first unmet requirement, or a warning with a button
 * back to step one. Unlike the step page, it also passes CanReview and the review and module-admin
 * permissions, and it has no reopen action.
 */
using Comet.Application.CometLite.CometLiteToolbar;
using Comet.Application.Investigation.CometLiteReviewAndApproval;
using Comet.Application.Investigation.Services;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common;
using Comet.Common.Permissions;




using Comet.Model.Investigation;
using Comet.Shared;
using Comet.Shared.Components;
using Comet.Utility;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using System.Web;
using InfoPanelComponents = Comet.Shared.Components.InfoPanel;
using ReviewAndApprovalComponents = Comet.Shared.Components.ReviewAndApproval;

namespace Comet.Application.CometLite.CometLiteReviewAndApproval
{
    [Route("/review-and-approval-lite/{investigationId:guid}/detail/{reviewId:guid}")]
    [Layout(typeof(CometLiteLayout))]
    [HasInvestigationPermissions]
    public class CometLiteReviewAndApprovalDetail : ViewBase<CometLiteReviewAndApprovalViewModel>
    {
        [Parameter]
        public Guid InvestigationId { get; set; }

        [Parameter]
        public Guid ReviewId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Only the investigation id is used for loading; ReviewId goes straight to the detail
            // component at render time, so a new ReviewId parameter reaches it on the next render.
            await ViewModel.InitAsync(InvestigationId);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Guards every read of Investigation below, since it may still be null before the
            // first load completes.
            if (!ViewModel.IsInitialized)
            {
                return;
            }

            if (ViewModel.ShowApproval)
            {
                // True only when Checklist has entries and the investigation is not complete, so
                // the index 0 read below is in range.
                if (ViewModel.InfoPanelIsVisible)
                {
                    // Both nested divs carry the same side padding, which gives the panel a double
                    // horizontal inset.
                    builder.OpenElement(0, "div");
                    builder.AddAttribute(1, "style", "padding: 0 12px 0 12px;");
                    builder.OpenElement(2, "div");
                    builder.AddAttribute(3, "style", "padding: 0 12px 0 12px;");
                    builder.OpenComponent<InfoPanelComponents.InfoPanel>(4);
                    builder.AddComponentParameter(5, "Type", "error");
                    builder.AddComponentParameter(6, "Content", ViewModel.Checklist[0]);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.OpenElement(7, "div");
                builder.OpenComponent<ReviewAndApprovalComponents.ReviewAndApprovalDetail<InvestigationModel>>(8);
                builder.AddComponentParameter(9, "ApprovalRequired", ViewModel.ShowApproval);
                builder.AddComponentParameter(10, "ReviewRequired", ViewModel.ShowReview);
                builder.AddComponentParameter(11, "IsEdit", ViewModel.IsEdit);
                // CanReview is false when the status matches the closed status constant or when
                // the investigation is deleted or archived.
                builder.AddComponentParameter(12, "CanReview", ViewModel.CanReview);
                builder.AddComponentParameter(13, "Complete", ViewModel.Complete);
                builder.AddComponentParameter(14, "ReviewId", ReviewId);
                builder.AddComponentParameter(15, "EntityId", ViewModel.Investigation.InvestigationId);
                builder.AddComponentParameter(16, "ApprovalPermission", (PermissionSet)InvestigatePermissions.Approve);
                builder.AddComponentParameter(17, "ReviewPermission", (PermissionSet)InvestigatePermissions.Review);
                builder.AddComponentParameter(18, "ModuleAdminPermission", (PermissionSet)InvestigatePermissions.ModuleAdmin);
                builder.AddComponentParameter(19, "IncidentType", ViewModel.Investigation.Type);
                builder.AddComponentParameter(20, "NavigationPrefix", "/");
                // The page is the callback receiver, so it re-renders once the reload finishes.
                builder.AddComponentParameter(21, "ReloadEntity", EventCallback.Factory.Create(this, ViewModel.ReloadInvestigation));
                builder.AddComponentParameter(22, "CheckRequirements", ViewModel.CheckRequirements);
                builder.AddComponentParameter(23, "IsCometLite", true);
                builder.CloseComponent();
                builder.CloseElement();
                return;
            }

            builder.OpenComponent<Warning>(24);
            // The title, message and button text here are literal strings, where the step page
            // takes them from resources.
            builder.AddComponentParameter(25, "Title", "Approval Disabled");
            builder.AddComponentParameter(26, "Message", "Approval workflow is currently disabled.");
            builder.AddComponentParameter(27, "CssClass", "mx-auto");
            builder.AddAttribute(28, "Actions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<SfButton>(29);
                actionsBuilder.AddComponentParameter(30, "IsPrimary", true);
                // The view model chooses step one: the discover-and-analyse page when the
                // investigation has an AuditId, and the discovery page otherwise.
                actionsBuilder.AddComponentParameter(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToStepOne));
                actionsBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(33, "Back to Step 1");
                }));
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
