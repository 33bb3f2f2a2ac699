/*
 * Routable investigation page that takes the investigation id from the URL and hands it to its
 * view model for loading; the guid route constraint keeps non-GUID URLs from matching this page.
 */
using Comet.Application.Investigation.InvestigationLayout;
using Comet.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.ReviewAndAction;

[Layout(typeof(InvestigationLayout.InvestigationLayout))]
[HasInvestigationPermissions]
[Route("/review-and-action/{InvestigationId:guid}")]
public partial class ReviewAndAction : ViewBase<ReviewAndActionViewModel>
{
	[Parameter]
	public Guid InvestigationId { get; set; }

	/// <summary>
	/// Blazor renders again once this task completes, so data loaded by InitAsync appears after the
	/// load finishes.
	/// </summary>
	protected override Task OnInitializedAsync()
	{
		return ViewModel.InitAsync(InvestigationId);
	}
}
