/*
 * Hosts a modal dialog whose content lives in an injected view model, and re-renders whenever that
 * view model reports a property change.
 */
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.IncidentManagement.CaseDialog;

[Layout(typeof(MainLayout))]
public partial class CaseModal : ComponentBase
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            // InvokeAsync runs the re-render on the component's dispatcher, because the event may
            // be raised from another thread.
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync(ModalDialogReference);
    }

    [Inject]
    private CaseModalViewModel ViewModel { get; set; } = null!;
}
