/*
 * Routed Blazor page for root cause analysis that passes its InvestigationId to the injected view
 * model and re-renders whenever the view model reports a property change.
 */
using Comet.Application.Investigation.InvestigationLayout;
using Comet.Common;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.RootCauseAnalysis;

[HasInvestigationPermissions]
[Layout(typeof(InvestigationLayout.InvestigationLayout))]
[Route("/root-cause-analysis/{InvestigationId:guid}")]
public partial class RootCauseAnalysis : ComponentBase, IDisposable
{
    [Parameter]
    public Guid InvestigationId { get; set; }

    [Inject]
    private RootCauseAnalysisViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (s, e) =>
        {
            // InvokeAsync runs the re-render on the component's dispatcher, since changes can
            // arrive from service stream callbacks.
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync(InvestigationId);
    }

    public void Dispose() => ViewModel.Dispose();
}
