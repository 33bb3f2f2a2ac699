/*
 * Code-behind for a modal that edits an investigation change's description, passing its parameters
 * to an injected view model and re-rendering when that model changes.
 */
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.InvestigationChangeDescription;

[Layout(typeof(MainLayout))]
public partial class InvestigationChangeDescriptionModal : IDisposable
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter]
    public Guid InvestigationId { get; set; }

    [Parameter]
    public Guid InvestigationChangeId { get; set; }

    [Inject]
    private InvestigationChangeDescriptionModalViewModel ViewModel { get; set; }

    public void Dispose()
    {
        ViewModel?.Dispose();
    }

    protected override async Task OnInitializedAsync()
    {
        // Subscribes before Init and routes StateHasChanged through InvokeAsync, so that each
        // PropertyChanged re-renders on the component's dispatcher.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        ViewModel.Init(InvestigationId, InvestigationChangeId, ModalDialogReference);

        await base.OnInitializedAsync();
    }
}
