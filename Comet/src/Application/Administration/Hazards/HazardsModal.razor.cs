/*
 * Blazor modal that passes its hazard id and dialog reference to an injected view model and
 * re-renders whenever that view model raises PropertyChanged.
 */
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Popups;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Administration.Hazards;

[Layout(typeof(Comet.Shared.MainLayout))]
public partial class HazardsModal : ComponentBase
{
    [Inject]
    private HazardsModalViewModel ViewModel { get; set; }

    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter]
    public Guid HazardId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Subscribing before InitAsync lets property changes raised during initialization
        // re-render too; InvokeAsync runs StateHasChanged on the renderer's context.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync(HazardId, ModalDialogReference);
    }
}
