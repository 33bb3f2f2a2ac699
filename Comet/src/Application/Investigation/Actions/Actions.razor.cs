/*
 * Routable page listing an investigation's actions, guarded by the investigation permissions
 * attribute and shown inside the investigation layout. It forwards the route's InvestigationId to
 * its view model and re-renders whenever the view model reports a change.
 */
#nullable disable
using Comet.Common;
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Helpers;
using Comet.Model.InvestigationRootCause;
using Comet.Shared.Components.InvestigationWarningView;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.Investigation.Actions
{
    [HasInvestigationPermissionsAttribute]
    [Layout(typeof(InvestigationLayout.InvestigationLayout))]
    [Route("/actions/{InvestigationId:guid}")]
    public partial class Actions
    {
        [Parameter] public Guid InvestigationId { get; set; }
        [Inject] private ActionsViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The handler is attached before InitAsync, so property changes raised during
            // initialization already cause re-renders.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(InvestigationId);
        }
    }
}
