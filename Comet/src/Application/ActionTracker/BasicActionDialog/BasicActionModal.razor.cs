/*
 * Connects an injected view model to the dialog that hosts it and re-renders after each view-model
 * property change.
 */
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.ActionTracker.BasicActionDialog;

[Layout(typeof(MainLayout))]
public partial class BasicActionModal
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Inject]
    private BasicActionModalViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Subscribed before InitAsync so that property changes made during initialisation are also
        // rendered.
        ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync(ModalDialogReference);
    }
}
