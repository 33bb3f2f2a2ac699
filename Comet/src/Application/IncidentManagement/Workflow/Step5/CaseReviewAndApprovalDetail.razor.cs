/*
 * Routable Blazor page for step 5 of a case. It draws nothing until its injected view model
 * reports it is initialized. With approval shown, it renders the shared review-and-approval detail
 * bound to the case, preceded by an error panel with the first checklist entry when that panel is
 * visible. Otherwise it renders a warning whose button leads back to step 1. OnInitializedAsync
 * wires property changes to re-rendering before starting the view model's InitAsync, so state set
 * during loading redraws the page.
 */
using Comet.Application.IncidentManagement.Workflow;
using Comet.Blazor.Common.Common;
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Model.Models;
using Comet.Model.Models.Case;
using Comet.RestServices.Interfaces;
using Comet.Shared.Components;
using Comet.Shared.Components.ReviewAndApproval;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Options;
using Syncfusion.Blazor.Buttons;
using System;
using System.Threading.Tasks;

namespace Comet.Application.IncidentManagement.Workflow.Step5
{
    [Route("/incidentmanagement/case/review-and-approval/{CaseId:guid}/detail/{ReviewId:guid}")]
    [Layout(typeof(CaseLayout))]
    [Comet.Blazor.Common.Common.HasIncidentManagementPermissions]
    public class CaseReviewAndApprovalDetail : ComponentBase
    {
        [Inject] private CaseReviewAndApprovalViewModel ViewModel { get; set; }

        [Parameter] public Guid CaseId { get; set; }
        [Parameter] public Guid ReviewId { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders an empty tree until initialization finishes; the PropertyChanged handler
            // triggers the re-render once IsInitialized flips.
            if (!ViewModel.IsInitialized)
            {
                return;
            }

            if (ViewModel.ShowApproval)
            {
                if (ViewModel.InfoPanelVisible)
                {
                    // Sequence numbers are fixed literals per source position, as Blazor's diffing
                    // expects, and must stay unique within this method.
                    builder.OpenElement(0, "div");
                    builder.AddAttribute(1, "style", "padding: 0 12px 0 12px;");
                    builder.OpenComponent<Comet.Shared.Components.InfoPanel.InfoPanel>(2);
                    builder.AddComponentParameter(3, "Type", "error");
                    // Assumes Checklist holds at least one entry whenever InfoPanelVisible is
                    // true; only that first entry is shown.
                    builder.AddComponentParameter(4, "Content", ViewModel.CaseModel.Checklist[0]);
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                builder.OpenElement(5, "div");
                builder.OpenComponent<ReviewAndApprovalDetail<CaseModel>>(6);
                // Cases use approval only: approval is always required here and review never is.
                builder.AddComponentParameter(7, "ApprovalRequired", true);
                builder.AddComponentParameter(8, "ReviewRequired", false);
                builder.AddComponentParameter(9, "IsEdit", ViewModel.IsEdit);
                builder.AddComponentParameter(10, "CanReview", ViewModel.CanReview);
                builder.AddComponentParameter(11, "Complete", ViewModel.Complete);
                builder.AddComponentParameter(12, "ReviewId", ReviewId);
                builder.AddComponentParameter(13, "EntityId", ViewModel.CaseModel.CaseId);
                builder.AddComponentParameter(14, "ApprovalPermission", (PermissionSet)IncidentManagementPermissions.IncidentManagementGlobalApproval);
                builder.AddComponentParameter(15, "ModuleAdminPermission", (PermissionSet)IncidentManagementPermissions.IncidentManagementGlobalAdmin);
                builder.AddComponentParameter(16, "IncidentType", ViewModel.CaseModel.IncidentType);
                builder.AddComponentParameter(17, "NavigationPrefix", "incidentmanagement/case/");
                // Creating the callback with this as receiver makes the component re-render after
                // ReloadCase completes.
                builder.AddComponentParameter(18, "ReloadEntity", EventCallback.Factory.Create(this, ViewModel.ReloadCase));
                builder.AddComponentParameter(19, "CheckRequirements", ViewModel.CheckRequirements);
                builder.CloseComponent();
                builder.CloseElement();
                return;
            }

            builder.OpenComponent<Warning>(20);
            builder.AddComponentParameter(21, "Title", "Approval Disabled");
            builder.AddComponentParameter(22, "Message", "Approval workflow is currently disabled.");
            builder.AddComponentParameter(23, "CssClass", "mx-auto");
            // The actions slot is passed as a RenderFragment attribute, so the button is built
            // lazily inside the warning's own render.
            builder.AddAttribute(24, "Actions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<SfButton>(25);
                actionsBuilder.AddComponentParameter(26, "IsPrimary", true);
                actionsBuilder.AddComponentParameter(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToStepOne));
                actionsBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(29, "Back to Step 1")));
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync routes change notifications onto the renderer's context, since the view
            // model may raise them from stream callbacks on other threads.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            // The handler is attached before InitAsync runs so that properties set during loading,
            // including IsInitialized, cause redraws.
            await ViewModel.InitAsync(CaseId);
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
