/*
 * Injects the glossary terms view model, re-renders on the Blazor dispatcher on each of its
 * PropertyChanged events, then awaits its initialization when the component first initializes.
 */
using Comet.Shared.HelpGlossaryTerms;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
namespace Comet.Shared.HelpGlossaryTerms
{
    public partial class HelpGlossaryTermsTable
    {
        [Inject]
        private HelpGlossaryTermsTableViewModel ViewModel { get; set; }
        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync();
        }
    }
}
