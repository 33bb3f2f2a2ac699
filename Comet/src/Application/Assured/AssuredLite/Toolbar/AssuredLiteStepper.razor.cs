/*
 * Renders the Assured Lite step links through a Stepper component fed from the view model's Links.
 * On initialisation it rerenders on every view model property change, using InvokeAsync so the
 * rerender runs on the renderer's dispatcher, and then awaits the view model's InitAsync.
 * Disposing the component disposes the view model.
 */
using Comet.Shared;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Comet.Application.Assured.AssuredLite.Toolbar;

[Layout(typeof(MainLayout))]
public class AssuredLiteStepper : ComponentBase, IDisposable
{
    [Inject] private AssuredLiteStepperViewModel ViewModel { get; set; } = null!;

    [Inject] private IJSRuntime JS { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Stepper>(0);
        __builder.AddComponentParameter(1, "Links", ViewModel.Links);
        __builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (_, _) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync();
    }

    public void Dispose() => ViewModel.Dispose();
}
