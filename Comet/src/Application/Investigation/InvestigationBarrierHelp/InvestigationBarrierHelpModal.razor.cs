/*
 * Blazor code-behind for the barrier help modal: it re-renders on every view model property
 * change, then starts the view model for InvestigationId.
 */
using Comet.DialogSystem;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.InvestigationBarrierHelp;

[Layout(typeof(MainLayout))]
public partial class InvestigationBarrierHelpModal
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter]
    public Guid InvestigationId { get; set; }

    [Inject]
    private InvestigationBarrierHelpModalViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // InvokeAsync runs StateHasChanged on the renderer's context, since change notifications
        // can come from the subscription's callback.
        ViewModel.PropertyChanged += async (sender, e) =>
            await InvokeAsync(StateHasChanged);

        ViewModel.Init(InvestigationId);
        await base.OnInitializedAsync();
    }
}
