/*
 * Renders the review-and-approval page for the investigation whose GUID is in the route, drawing
 * everything from an injected view model. Initialization hooks the view model's change
 * notifications to re-rendering and then awaits its loading. The page shows nothing until loading
 * finishes. It then shows one of two things: a warning with a button back to step one when
 * approval is off, or the shared review-and-approval panel. That panel may be preceded by an error
 * panel naming the first unmet requirement, and it gets a reopen button once the investigation is
 * complete.
 */
using System;
using System.Threading.Tasks;
using Comet.Application.Investigation.InvestigationLayout;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common;
using Comet.Common.Constants;
using Comet.Common.Extensions;
using Comet.Common.Permissions;
using Comet.Model.Investigation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Options;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Navigations;
using static System.FormattableString;
using InvestigationReviewAndApprovalPanel = Comet.Shared.Components.ReviewAndApproval.ReviewAndApproval<Comet.Model.Investigation.InvestigationModel>;
using ReviewAndApprovalResources = Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval;
using SummaryResources = Comet.Resources.InvestigateModule.Investigation.Summary.Summary;

namespace Comet.Application.Investigation.InvestigationReviewAndApproval
{
	/// <summary>
	/// The guid route constraint means only a GUID segment matches this page, so InvestigationId is
	/// always a parsed value.
	/// </summary>
	[Route("/review-and-approval/{InvestigationId:guid}")]
	[Layout(typeof(InvestigationLayout.InvestigationLayout))]
	[HasInvestigationPermissions]
	public class InvestigationReviewAndApproval : ComponentBase, IDisposable
	{
		[Inject]
		private InvestigationReviewAndApprovalViewModel ViewModel { get; set; }
	
		[Parameter]
		public Guid InvestigationId { get; set; }

		protected override async Task OnInitializedAsync()
		{
			// The view model can raise changes from observable callbacks off the render context,
			// so InvokeAsync moves StateHasChanged onto the component's dispatcher; hooking up
			// before InitAsync lets changes made during loading trigger renders.
			ViewModel.PropertyChanged += async (sender, e) => 
				await InvokeAsync(StateHasChanged);
			await ViewModel.InitAsync(InvestigationId);
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// IsInitialized is set last in InitAsync, so an empty tree is rendered until the
			// checklist and flags are ready.
			if (!ViewModel.IsInitialized)
			{
				return;
			}

			// With approval off, the warning replaces the whole page, including the info panel and
			// the review panel.
			if (!ViewModel.ShowApproval)
			{
				RenderApprovalDisabled(builder);
				return;
			}

			// InfoPanelVisible requires Checklist to hold at least one entry, so index 0 exists
			// here; only that first message is shown.
			if (ViewModel.InfoPanelVisible)
			{
				builder.OpenElement(0, "div");
				builder.AddAttribute(1, "style", "padding: 0 12px 0 12px;");
				builder.OpenComponent<Comet.Shared.Components.InfoPanel.InfoPanel>(2);
				builder.AddComponentParameter(3, "Type", "error");
				builder.AddComponentParameter(4, "Content", ViewModel.Checklist[0]);
				builder.CloseComponent();
				builder.CloseElement();
			}

			builder.OpenElement(5, "div");
			builder.OpenComponent<InvestigationReviewAndApprovalPanel>(6);
			builder.AddComponentParameter(7, "ApprovalRequired", ViewModel.ShowApproval);
			builder.AddComponentParameter(8, "ReviewRequired", ViewModel.ShowReview);
			builder.AddComponentParameter(9, "IsEdit", ViewModel.IsEdit);
			builder.AddComponentParameter(10, "Complete", ViewModel.Complete);
			builder.AddComponentParameter(11, "EntityId", ViewModel.InvestigationModel.InvestigationId);
			builder.AddComponentParameter(12, "ApprovalPermission", (PermissionSet)InvestigatePermissions.ApproveInvestigations);
			builder.AddComponentParameter(13, "ReviewPermission", (PermissionSet)InvestigatePermissions.ReviewInvestigations);
			builder.AddComponentParameter(14, "IncidentType", ViewModel.InvestigationModel.Type);
			builder.AddComponentParameter(15, "NavigationPrefix", "/");
			builder.AddComponentParameter(16, "SingleApproval", true);
			builder.AddComponentParameter(17, "SingleReview", true);
			// Creating the callback with this as receiver makes the page re-render once
			// ReloadInvestigation's task completes.
			builder.AddComponentParameter(18, "ReloadEntity", EventCallback.Factory.Create(this, ViewModel.ReloadInvestigation));
			// The delegate is passed as is; the panel decides when to call it and which approval
			// flag to supply.
			builder.AddComponentParameter(19, "CheckRequirements", ViewModel.CheckRequirements);
			// The fragment is evaluated when the panel renders it, so CanReopen is read at that
			// moment and not here.
			builder.AddAttribute(20, "CompleteActions", (RenderFragment)RenderCompleteActions);
			builder.CloseComponent();
			builder.CloseElement();
		}

		private void RenderCompleteActions(RenderTreeBuilder builder)
		{
			// No reopen button without write permission or for a deleted or archived
			// investigation.
			if (!ViewModel.CanReopen)
			{
				return;
			}

			builder.OpenComponent<SfButton>(21);
			builder.AddComponentParameter(22, "CssClass", "pull-right mr-2");
			builder.AddComponentParameter(23, "IsPrimary", true);
			builder.AddComponentParameter(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ReOpenInvestigation));
			builder.AddAttribute(25, "ChildContent", (RenderFragment)(contentBuilder =>
				contentBuilder.AddContent(26, SummaryResources.ReOpenInvestigation)));
			builder.CloseComponent();
		}

		private void RenderApprovalDisabled(RenderTreeBuilder builder)
		{
			builder.OpenComponent<Comet.Shared.Components.Warning>(27);
			builder.AddComponentParameter(28, "Title", ReviewAndApprovalResources.ApprovalDisabled);
			builder.AddComponentParameter(29, "Message", ReviewAndApprovalResources.ApprovalWorkflowDisabled);
			builder.AddComponentParameter(30, "CssClass", "mx-auto");
			builder.AddAttribute(31, "Actions", (RenderFragment)(actionsBuilder =>
			{
				actionsBuilder.OpenComponent<SfButton>(32);
				actionsBuilder.AddComponentParameter(33, "IsPrimary", true);
				// NavigateToStepOne picks the destination from the investigation's format.
				actionsBuilder.AddComponentParameter(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToStepOne));
				actionsBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(contentBuilder =>
					contentBuilder.AddContent(36, ReviewAndApprovalResources.BackToStep1)));
				actionsBuilder.CloseComponent();
			}));
			builder.CloseComponent();
		}

		public void Dispose()
		{
			// Disposing the view model ends its observable subscriptions, so no further change
			// notifications reach this page.
			ViewModel?.Dispose();
		}
		
	}
}
