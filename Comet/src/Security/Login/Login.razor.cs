/*
 * Code-behind for the login page. It re-renders whenever the injected view model raises
 * PropertyChanged and waits for the view model's initialization. On submit it runs the login, then
 * ends the progress button's progress state.
 */
using System.Threading.Tasks;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.SplitButtons;

namespace Comet.Security.Login
{
    [Layout(typeof(SecurityLayout))]
    [Route("/login")]
    public partial class Login : ComponentBase
    {
        [Inject]
        private LoginViewModel ViewModel { get; set; }
        private SfProgressButton progressBtn;

        protected override Task OnInitializedAsync()
        {
            // InvokeAsync schedules StateHasChanged on the renderer's context, since the event may
            // fire off it.
            ViewModel.PropertyChanged += (sender, e) => { InvokeAsync(StateHasChanged); };
            return ViewModel.InitAsync();
        }

        private async Task Submit()
        {
            await ViewModel.Login();
            await progressBtn.EndProgressAsync();
            StateHasChanged();
        }
    }
}
