/*
 * Renders the review-and-approval step of a lite investigation in the assured area. Initialisation
 * passes the route id to the shared view model, and rendering then takes one of three paths from
 * its state. It renders nothing until the view model reports initialised, and a warning with a
 * back-to-step-one button when approval is off. Otherwise it renders the shared ReviewAndApproval
 * component fed from the view model, preceded by an error panel when the info panel is visible.
 * Buttons reach view model methods through event callbacks bound to this component.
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
using ReviewAndApprovalResource = Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval;
using SummaryLiteResource = Comet.Resources.InvestigateModule.Investigation.SummaryLite.SummaryLite;

namespace Comet.Application.Assured.AssuredLite.AssuredLiteReviewAndApproval;

[HasInvestigationPermissions]
[Route("/assured-review-and-approval-lite/{InvestigationId:guid}")]
[Layout(typeof(AssuredLiteLayout))]
public class AssuredLiteReviewAndApproval : ViewBase<CometLiteReviewAndApprovalViewModel>
{
    [Parameter]
    public Guid InvestigationId { get; set; }

    /// <summary>
    /// Blazor renders once while this awaited task is still pending and again once it completes,
    /// which is why BuildRenderTree checks IsInitialized first.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await ViewModel.InitAsync(InvestigationId);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // This guard covers the first render, which can happen before Investigation and the other
        // view model values have been loaded.
        if (!ViewModel.IsInitialized)
        {
            return;
        }

        if (!ViewModel.ShowApproval)
        {
            // When approval is off, the warning replaces the whole page and the method returns
            // early. Sequence numbers 27–36 do not overlap those of the main branch, because the
            // renderer matches frames by these fixed literals and every call site needs its own
            // number.
            builder.OpenComponent<Warning>(27);
            builder.AddComponentParameter(28, "Title", ReviewAndApprovalResource.ApprovalDisabled);
            builder.AddComponentParameter(29, "Message", ReviewAndApprovalResource.ApprovalWorkflowDisabled);
            builder.AddComponentParameter(30, "CssClass", "mx-auto");
            builder.AddAttribute(31, "Actions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<SfButton>(32);
                actions.AddComponentParameter(33, "IsPrimary", true);
                actions.AddComponentParameter(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToStepOne));
                actions.AddAttribute(35, "ChildContent", (RenderFragment)(content => content.AddContent(36, ReviewAndApprovalResource.BackToStep1)));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        if (ViewModel.InfoPanelIsVisible)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "padding: 12px 12px 0 12px;");
            builder.OpenComponent<Comet.Shared.Components.InfoPanel.InfoPanel>(2);
            builder.AddComponentParameter(3, "Type", "error");
            // The error panel shows only the first checklist entry.
            builder.AddComponentParameter(4, "Content", ViewModel.Checklist[0]);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(5, "div");
        builder.OpenComponent<Comet.Shared.Components.ReviewAndApproval.ReviewAndApproval<InvestigationModel>>(6);
        builder.AddComponentParameter(7, "ApprovalRequired", ViewModel.ShowApproval);
        builder.AddComponentParameter(8, "ReviewRequired", ViewModel.ShowReview);
        builder.AddComponentParameter(9, "IsEdit", ViewModel.IsEdit);
        builder.AddComponentParameter(10, "Complete", ViewModel.Complete);
        builder.AddComponentParameter(11, "EntityId", ViewModel.Investigation.InvestigationId);
        builder.AddComponentParameter(12, "ApprovalPermission", (PermissionSet)InvestigatePermissions.Approve);
        builder.AddComponentParameter(13, "IncidentType", ViewModel.Investigation.Type);
        builder.AddComponentParameter(14, "NavigationPrefix", "assured-");
        builder.AddComponentParameter(15, "SingleApproval", true);
        builder.AddComponentParameter(16, "SingleReview", true);
        // ReloadInvestigation is wrapped in an EventCallback whose receiver is this component, so
        // Blazor re-renders the page after the callback completes.
        builder.AddComponentParameter(17, "ReloadEntity", EventCallback.Factory.Create(this, ViewModel.ReloadInvestigation));
        builder.AddComponentParameter(18, "CheckRequirements", ViewModel.CheckRequirements);
        builder.AddComponentParameter(19, "IsCometLite", true);
        // CompleteActions renders a re-open button only when the view model allows re-opening.
        // Otherwise the fragment renders nothing.
        builder.AddAttribute(20, "CompleteActions", (RenderFragment)(actions =>
        {
            if (ViewModel.CanReopenInvestigation)
            {
                actions.OpenComponent<SfButton>(21);
                actions.AddComponentParameter(22, "CssClass", "mr-2");
                actions.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ReopenInvestigation));
                actions.AddComponentParameter(24, "IsPrimary", true);
                actions.AddAttribute(25, "ChildContent", (RenderFragment)(content => content.AddContent(26, SummaryLiteResource.ReOpenInvestigation)));
                actions.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
