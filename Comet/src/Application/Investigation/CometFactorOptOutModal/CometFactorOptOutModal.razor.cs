/*
 * Code-behind for an opt-out modal that passes its dialog reference to the injected view model and
 * re-renders whenever the view model raises a property change.
 */
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.CometFactorOptOutModal;

[Layout(typeof(Shared.MainLayout))]
public partial class CometFactorOptOutModal : ComponentBase
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        // OnInitialized runs after the first parameters are set, so ModalDialogReference is
        // already assigned here.
        ViewModel.Init(ModalDialogReference);
        base.OnInitialized();
    }

    [Inject]
    private CometFactorOptOutModalViewModel ViewModel { get; set; }
}
