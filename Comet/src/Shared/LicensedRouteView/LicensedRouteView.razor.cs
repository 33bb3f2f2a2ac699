/*
 * A route view component that renders again on the renderer's context each time its injected
 * LicensedRouteViewViewModel raises PropertyChanged.
 */
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.LicensedRouteView;

public partial class LicensedRouteView: ComponentBase
{
    [Parameter]
    public RouteData RouteData { get; set; }
    
    [Inject] 
    private LicensedRouteViewViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += async (s, e) => await InvokeAsync(StateHasChanged);
    }

}
