/*
 * Renders the detail view of a single review for an audit. The route supplies both the audit id
 * and the review id. It uses the same view model and start-up order as the review-and-approval
 * list page, showing a spinner until IsInitialised is set. Unlike that page, it renders
 * ReviewAndApprovalDetail whatever ShowApproval says. It also passes IsEdit without the
 * ApprovalEnabled check, and adds CanReview and the module admin permission.
 */
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Model.Audit;
using Comet.Shared;
using Comet.Shared.Components.ReviewAndApproval;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Comet.Application.Assured.ReviewAndApproval
{
    /// <summary>
    /// Both route segments must parse as guids for this page to match.
    /// </summary>
    [Route("/assured/review-and-approval/{AuditId:guid}/detail/{AuditReviewId:guid}")]
    [Layout(typeof(AuditLayout))]
    [HasAssuredPermissions]
    public class AuditReviewAndApprovalDetail : ComponentBase
    {
        [Parameter]
        public Guid AuditId { get; set; }
        [Parameter]
        public Guid AuditReviewId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The subscription is made before Init so that audit values pushed while loading
            // trigger re-renders.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            // Only the audit id is used for loading. AuditReviewId reaches the child solely as its
            // ReviewId parameter.
            await ViewModel.Init(AuditId);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!ViewModel.IsInitialised)
            {
                builder.OpenComponent<AuditSpinner>(0);
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "content-scrolling-container");
            builder.AddAttribute(3, "style", "height: calc(100vh - 260px);");

            builder.OpenComponent<ReviewAndApprovalDetail<AuditModel>>(4);
            builder.AddComponentParameter(5, "ApprovalRequired", ViewModel.Audit.ShowApproval);
            builder.AddComponentParameter(6, "ReviewRequired", ViewModel.Audit.ShowReview);
            // Here IsEdit is the view model's value alone: not complete, not archived or deleted,
            // and the user has write permission. It is not combined with ApprovalEnabled.
            builder.AddComponentParameter(7, "IsEdit", ViewModel.IsEdit);
            // CanReview drops the write permission check. A reader without write access can still
            // review an open, live audit.
            builder.AddComponentParameter(8, "CanReview", ViewModel.CanReview);
            builder.AddComponentParameter(9, "Complete", ViewModel.AuditComplete);
            builder.AddComponentParameter(10, "EntityId", ViewModel.Audit.AuditId);
            builder.AddComponentParameter(11, "ReviewId", AuditReviewId);
            builder.AddComponentParameter(12, "ReloadEntity", EventCallback.Factory.Create(this, ViewModel.ReloadAudit));
            builder.AddComponentParameter(13, "ApprovalPermission", (PermissionSet)AssuredPermissions.AssuredApprove);
            builder.AddComponentParameter(14, "ReviewPermission", (PermissionSet)AssuredPermissions.AssuredReview);
            builder.AddComponentParameter(15, "ModuleAdminPermission", (PermissionSet)AssuredPermissions.AssuredModuleAdmin);
            builder.AddComponentParameter(16, "NavigationPrefix", "assured/");
            builder.CloseComponent();

            builder.CloseElement();
        }

        public void Dispose()
        {
            // The null-conditional call means Dispose does nothing when no view model was
            // injected.
            ViewModel?.Dispose();
        }

        [Inject]
        private AuditReviewAndApprovalViewModel ViewModel { get; set; }
    }
}
