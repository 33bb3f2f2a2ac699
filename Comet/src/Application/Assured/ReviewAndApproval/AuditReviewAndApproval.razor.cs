/*
 * Renders the review-and-approval page for one audit from the state held in the injected view
 * model. The component listens to the view model's PropertyChanged before starting Init, so
 * changes raised while the audit loads lead to a re-render. Until IsInitialised is set, only a
 * spinner is drawn. After that, the page shows one of two things. If the audit's ShowApproval flag
 * is set, it shows the shared ReviewAndApproval component, configured from the view model's flags
 * and the Assured permission sets. Otherwise it shows a warning with a button back to step 1.
 * Dispose disposes the view model, which ends its audit subscription.
 */
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Model.Audit;
using Comet.Shared;
using Comet.Shared.Components;
using Comet.Shared.Components.ReviewAndApproval;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;

namespace Comet.Application.Assured.ReviewAndApproval
{
    /// <summary>
    /// The guid constraint means a path whose last segment is not a guid does not match this page
    /// at all.
    /// </summary>
    [Route("/assured/review-and-approval/{AuditId:guid}")]
    [Layout(typeof(AuditLayout))]
    [HasAssuredPermissions]
    public class AuditReviewAndApproval : ComponentBase, IDisposable
    {
        [Parameter]
        public Guid AuditId { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync queues StateHasChanged on the renderer's dispatcher, since the event can
            // be raised from the state service's stream callback rather than from a component
            // lifecycle call.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            await ViewModel.Init(AuditId);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Audit is read further down only once this check has passed, so the spinner branch
            // must stay first.
            if (!ViewModel.IsInitialised)
            {
                builder.OpenComponent<AuditSpinner>(0);
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "style", "height: calc(100vh - 260px);");
            builder.AddAttribute(3, "class", "content-scrolling-container");

            // ApprovalRequired below is therefore true whenever this branch renders.
            // ReviewRequired comes independently from ShowReview.
            if (ViewModel.Audit.ShowApproval)
            {
                builder.OpenComponent<ReviewAndApproval<AuditModel>>(4);
                builder.AddComponentParameter(5, "ApprovalRequired", ViewModel.Audit.ShowApproval);
                builder.AddComponentParameter(6, "ReviewRequired", ViewModel.Audit.ShowReview);
                // Editing needs all of the following: the audit is not complete, not archived or
                // deleted, the user has Assured write permission, and approval is enabled. For
                // example, a complete audit yields false even for a writer.
                builder.AddComponentParameter(7, "IsEdit", ViewModel.IsEdit && ViewModel.ApprovalEnabled);
                builder.AddComponentParameter(8, "Complete", ViewModel.AuditComplete);
                builder.AddComponentParameter(9, "EntityId", ViewModel.Audit.AuditId);
                builder.AddComponentParameter(10, "ApprovalPermission", (PermissionSet)AssuredPermissions.AssuredApprove);
                builder.AddComponentParameter(11, "ReviewPermission", (PermissionSet)AssuredPermissions.AssuredReview);
                builder.AddComponentParameter(12, "NavigationPrefix", "assured/");
                builder.AddComponentParameter(13, "SingleApproval", true);
                // The child can ask for a fresh load through this callback. The reloaded audit
                // reaches the page through the view model's CurrentAudit subscription, not through
                // a return value.
                builder.AddComponentParameter(14, "ReloadEntity", EventCallback.Factory.Create(this, ViewModel.ReloadAudit));
                builder.AddAttribute(15, "CompleteActions", ReopenAuditAction);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<Warning>(16);
                builder.AddComponentParameter(17, "Title", Comet.Resources.Common.Common.ApprovalDisabled);
                builder.AddComponentParameter(18, "Message", Comet.Resources.Common.Common.ApprovalWorkflowDisabled);
                builder.AddComponentParameter(19, "CssClass", "mx-auto");
                builder.AddAttribute(20, "Actions", BackToFirstStepAction);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Renders nothing when approval is disabled on the audit. Otherwise it renders a button
        /// that stays disabled for non-admins and for archived or deleted audits; for example, an
        /// admin viewing an archived audit sees the button disabled.
        /// </summary>
        private RenderFragment ReopenAuditAction => actions =>
        {
            if (!ViewModel.ApprovalEnabled)
            {
                return;
            }

            actions.OpenComponent<SfButton>(0);
            actions.AddComponentParameter(1, "CssClass", "pull-right");
            actions.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ReOpenAudit));
            actions.AddComponentParameter(3, "Disabled", !ViewModel.UserIsAdmin || ViewModel.IsArchivedOrDeleted);
            actions.AddComponentParameter(4, "IsPrimary", true);
            actions.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Reopen Audit")));
            actions.CloseComponent();
        };

        /// <summary>
        /// Offered only when approval is not shown. It sends the user to the audit's first step
        /// through the navigation service.
        /// </summary>
        private RenderFragment BackToFirstStepAction => actions =>
        {
            actions.OpenComponent<SfButton>(0);
            actions.AddComponentParameter(1, "IsPrimary", true);
            actions.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToFirstStep));
            actions.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, Comet.Resources.Common.Common.BackToStep1)));
            actions.CloseComponent();
        };

        /// <summary>
        /// The injected view model's Dispose ends its CurrentAudit subscription, so it stops
        /// reacting once the page is gone.
        /// </summary>
        public void Dispose()
        {
            ViewModel.Dispose();
        }

        [Inject]
        private AuditReviewAndApprovalViewModel ViewModel { get; set; }
    }
}
