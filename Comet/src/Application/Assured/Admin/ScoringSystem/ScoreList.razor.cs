/*
 * Blazor code-behind that initialises an injected view model, re-renders on each of its change
 * notifications and disposes the view model along with the component.
 */
using Comet.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.Admin.ScoringSystem;

[Layout(typeof(MainLayout))]
public partial class ScoreList : ComponentBase, IDisposable
{
    [Inject]
    private ScoreListViewModel ViewModel { get; set; } = null!;

    protected override void OnInitialized()
    {
        // Subscribed before Init so that notifications raised during Init also queue a re-render
        // on the renderer's context.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        ViewModel.Init();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }

    string GetTooltip(Model.ScoringSet.ScoreModel score) =>
      string.IsNullOrWhiteSpace(score.Description) ? "no description" : score.Description;
}
