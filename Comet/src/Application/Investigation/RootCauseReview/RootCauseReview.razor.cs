/*
 * Routed Blazor page that passes the route's investigation id to an injected view model and
 * re-renders whenever that view model reports a property change. Blazor runs OnInitializedAsync
 * before OnParametersSetAsync. The first performs the initial load. The second re-initialises only
 * when the id in the route changes, and it reloads comet factors on every parameter update.
 * Disposing the page disposes the view model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Resources.ValidationMessages;
using Comet.Model.InvestigationRootCause;
using Comet.Common;
using Comet.Application.Investigation.InvestigationLayout;
using Comet.Application.Investigation.RootCauseReview;
using Comet.Resources.InvestigateModule.Investigation.RootCauseReview;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components.Forms;
using System;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;


namespace Comet.Application.Investigation.RootCauseReview
{
	[HasInvestigationPermissions] 
	[Layout(typeof(InvestigationLayout.InvestigationLayout))]
	[Route("/root-cause-review/{InvestigationId:guid}")]
	public partial class RootCauseReview : ComponentBase, IDisposable
	{
		[Inject]
		private RootCauseReviewViewModel ViewModel { get; set; } 

		[Parameter]
		public Guid InvestigationId { get; set; }

		private Guid _initialisedInvestigationId;

		protected override async Task OnInitializedAsync()
		{
			// InvokeAsync runs StateHasChanged on the component's dispatcher, so a change raised
			// from outside the render context still re-renders the page.
			ViewModel.PropertyChanged += async (sender, e) =>
			{
			    await InvokeAsync(StateHasChanged);
			};

			// Storing the id before the first init lets OnParametersSetAsync, which runs right
			// after, skip a second InitAsync for the same id.
			_initialisedInvestigationId = InvestigationId;
			await ViewModel.InitAsync(InvestigationId);
		}

		protected override async Task OnParametersSetAsync()
		{
			if (InvestigationId != _initialisedInvestigationId)
			{
				_initialisedInvestigationId = InvestigationId;
				await ViewModel.InitAsync(InvestigationId);
			}
			// This runs on every parameter set, including the first, so factors are fetched again
			// right after InitAsync has already loaded them.
			await ViewModel.LoadCometFactors();
		}

		public void Dispose() => ViewModel.Dispose();

        private List<InvestigationRootCauseModel> SortedCometFactorRootCauses(List<InvestigationRootCauseModel> rootCausesToSort) {
            return ViewModel.SortCometFactorRootCauses(rootCausesToSort);
        }
	}
}
