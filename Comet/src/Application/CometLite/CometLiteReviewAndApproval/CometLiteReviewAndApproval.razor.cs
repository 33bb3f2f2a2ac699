/*
 * Routed page that shows the lite review-and-approval step for one investigation, identified by
 * the GUID in the URL and guarded by the investigation-permission attribute. On first
 * initialization it asks the view model to load that investigation, and it renders nothing until
 * the view model reports it is ready. When approval is shown, it renders the shared
 * review-and-approval component set for a single approval and a single review, topped by an error
 * panel with the first unmet requirement. Otherwise it renders a warning whose button leads back
 * to step one. All decisions and actions come from the view model; the page only maps its values
 * onto components.
 */
using Comet.Application.CometLite.CometLiteToolbar;
using Comet.Application.Investigation.CometLiteReviewAndApproval;
using Comet.Application.Investigation.Services;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common;
using Comet.Common.Permissions;


using Comet.Services.Interface;


using Comet.Model.Investigation;
using Comet.Shared;
using Comet.Shared.Components;
using Comet.Utility;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using InfoPanelComponents = Comet.Shared.Components.InfoPanel;
using ReviewAndApprovalComponents = Comet.Shared.Components.ReviewAndApproval;
using ReviewAndApprovalResources = Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval;
using SummaryLiteResources = Comet.Resources.InvestigateModule.Investigation.SummaryLite.SummaryLite;

namespace Comet.Application.CometLite.CometLiteReviewAndApproval
{
    [Route("/review-and-approval-lite/{investigationId:guid}")]
    [Layout(typeof(CometLiteLayout))]
    [HasInvestigationPermissions]
    public class CometLiteReviewAndApproval : ViewBase<CometLiteReviewAndApprovalViewModel>
    {
        [Parameter]
        public Guid InvestigationId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Blazor renders once before this await finishes and again afterwards, so the render
            // method below must cope with a view model that has not loaded yet.
            await ViewModel.InitAsync(InvestigationId);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Until initialization finishes, Investigation may still be null, so every later line
            // that reads it stays behind this check.
            if (!ViewModel.IsInitialized)
            {
                return;
            }

            if (ViewModel.ShowApproval)
            {
                // InfoPanelIsVisible is true only when Checklist has at least one entry, which
                // keeps the index 0 read below in range; only that first entry is shown.
                if (ViewModel.InfoPanelIsVisible)
                {
                    builder.OpenElement(0, "div");
                    builder.AddAttribute(1, "style", "padding: 12px 12px 0 12px;");
                    builder.OpenComponent<InfoPanelComponents.InfoPanel>(2);
                    builder.AddComponentParameter(3, "Type", "error");
                    builder.AddComponentParameter(4, "Content", ViewModel.Checklist[0]);
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                builder.OpenElement(5, "div");
                builder.OpenComponent<ReviewAndApprovalComponents.ReviewAndApproval<InvestigationModel>>(6);
                // This is always true on this branch, because the branch is reached only when
                // ShowApproval is true.
                builder.AddComponentParameter(7, "ApprovalRequired", ViewModel.ShowApproval);
                builder.AddComponentParameter(8, "ReviewRequired", ViewModel.ShowReview);
                builder.AddComponentParameter(9, "IsEdit", ViewModel.IsEdit);
                builder.AddComponentParameter(10, "Complete", ViewModel.Complete);
                builder.AddComponentParameter(11, "EntityId", ViewModel.Investigation.InvestigationId);
                builder.AddComponentParameter(12, "ApprovalPermission", (PermissionSet)InvestigatePermissions.Approve);
                builder.AddComponentParameter(13, "IncidentType", ViewModel.Investigation.Type);
                builder.AddComponentParameter(14, "NavigationPrefix", "/");
                builder.AddComponentParameter(15, "SingleApproval", true);
                builder.AddComponentParameter(16, "SingleReview", true);
                // Passing this as the receiver makes the page re-render after the reload task
                // completes.
                builder.AddComponentParameter(17, "ReloadEntity", EventCallback.Factory.Create(this, ViewModel.ReloadInvestigation));
                // A function is passed instead of a list so the child can re-run the requirement
                // check when it needs to, choosing approval or review through the bool argument.
                builder.AddComponentParameter(18, "CheckRequirements", ViewModel.CheckRequirements);
                builder.AddComponentParameter(19, "IsCometLite", true);
                builder.AddAttribute(20, "CompleteActions", (RenderFragment)(actionsBuilder =>
                {
                    // Returning here leaves the completed-actions slot empty, so users without
                    // write permission, or anyone viewing a deleted or archived investigation, get
                    // no reopen button.
                    if (!ViewModel.CanReopenInvestigation)
                    {
                        return;
                    }

                    actionsBuilder.OpenComponent<SfButton>(21);
                    actionsBuilder.AddComponentParameter(22, "CssClass", "mr-2");
                    actionsBuilder.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ReopenInvestigation));
                    actionsBuilder.AddComponentParameter(24, "IsPrimary", true);
                    actionsBuilder.AddAttribute(25, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.AddContent(26, SummaryLiteResources.ReOpenInvestigation);
                    }));
                    actionsBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();
                // The early return keeps the warning below from rendering as well.
                return;
            }

            // Reached when approval is not shown, for example for an open investigation whose
            // admin settings disable approval and whose own ShowApproval flag is false.
            builder.OpenComponent<Warning>(27);
            builder.AddComponentParameter(28, "Title", ReviewAndApprovalResources.ApprovalDisabled);
            builder.AddComponentParameter(29, "Message", ReviewAndApprovalResources.ApprovalWorkflowDisabled);
            builder.AddComponentParameter(30, "CssClass", "mx-auto");
            builder.AddAttribute(31, "Actions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<SfButton>(32);
                actionsBuilder.AddComponentParameter(33, "IsPrimary", true);
                actionsBuilder.AddComponentParameter(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToStepOne));
                actionsBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(36, ReviewAndApprovalResources.BackToStep1);
                }));
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
