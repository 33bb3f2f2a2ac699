/*
 * Code-behind for the time-log dialog. It rerenders whenever a view model property changes, and it
 * passes the investigation id and the dialog reference to the view model, which loads the log.
 */
using System;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;

namespace Comet.Reliability.InvestigationTimeLogModal;

public partial class InvestigationTimeLogModal
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter]
    public Guid InvestigationId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // InvokeAsync runs the rerender on the renderer's context, even when a change is raised
        // from a stream callback.
        ViewModel.PropertyChanged += async (s, e) =>  await InvokeAsync(StateHasChanged);

        await ViewModel.InitAsync(InvestigationId, ModalDialogReference);

        await base.OnInitializedAsync();
    }

    [Inject]
    private InvestigationTimeLogModalViewModel ViewModel { get; set; }
}
