/*
 * Injects the video table's view model, re-renders the component on the Blazor dispatcher whenever
 * the model raises PropertyChanged, then fills the model synchronously.
 */
using Comet.Shared.HelpCometVideos;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
namespace Comet.Shared.HelpCometVideos
{
    public partial class HelpCometVideosTable
    {
        [Inject]
        private HelpCometVideosTableViewModel ViewModel { get; set; }
        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            ViewModel.Init();
        }
    }
}
