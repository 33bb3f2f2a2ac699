/*
 * Injects the help-desk contact view model, re-renders on the Blazor dispatcher on each of its
 * PropertyChanged events, then awaits its asynchronous load of company information.
 */
using Comet.Shared.HelpDeskContact;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
namespace Comet.Shared.HelpDeskContact
{
    public partial class HelpDeskContactTable
    {
        [Inject]
        private HelpDeskContactTableViewModel ViewModel { get; set; }
        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync();
        }
    }
}
