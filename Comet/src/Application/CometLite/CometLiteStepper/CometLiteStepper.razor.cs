/*
 * Page for the investigation stepper that initialises its injected view model once and re-renders
 * on each PropertyChanged it raises. The view model is disposed along with the page.
 */
using System;
using System.Threading.Tasks;

using Comet.Application.CometLite.CometLiteStepper;
using Comet.Shared;

using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Comet.Application.CometLite.CometLiteStepper;

[Layout(typeof(MainLayout))]
public partial class CometLiteStepper : IDisposable
{
    [Inject]
    private CometLiteStepperViewModel ViewModel { get; set; }

    [Inject]
    private IJSRuntime JS { get; set; }

    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        await ViewModel.InitAsync();
    }

    public void Dispose()
    {
        ViewModel.Dispose();
    }
}
