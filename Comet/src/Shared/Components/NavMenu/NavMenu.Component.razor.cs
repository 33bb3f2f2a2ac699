/*
 * Rerenders the menu whenever the injected view model reports a property change, then initializes
 * that view model.
 */
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Components.NavMenu;

public partial class NavMenu
{
    [Inject] 
    private NavMenuViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += (sender, e) =>
        {
            // InvokeAsync runs StateHasChanged on the component's renderer context, because the
            // event may fire on another thread.
            InvokeAsync(StateHasChanged);
        };
        // The handler is attached first, so changes raised during Init also rerender.
        ViewModel.Init();
    }
}
