/*
 * Page for one investigation, chosen by the GUID in the route. It re-renders whenever the injected
 * view model reports a property change, loads through InitAsync, and disposes the view model along
 * with the page.
 */
using Comet.Common;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.CometFactors;

[HasInvestigationPermissionsAttribute]
[Layout(typeof(InvestigationLayout.InvestigationLayout))]
[Route("/comet-factors/{InvestigationId:guid}")]
public partial class CometFactors : ComponentBase, IDisposable
{
    [Inject]
    CometFactorsViewModel ViewModel { get; set; }

    [Parameter]
    public Guid InvestigationId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Subscribing before InitAsync means changes raised while loading also trigger a
        // re-render.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync(InvestigationId);
    }

    public void Dispose()
    {
        ViewModel?.Dispose();
    }
}
