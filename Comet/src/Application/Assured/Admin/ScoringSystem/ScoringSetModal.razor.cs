/*
 * Dialog component that hands its dialog reference and scoring-set id to an injected view model
 * and re-renders whenever that view model reports a change.
 */
#nullable enable
using Comet.Common;
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.Admin.ScoringSystem;

[Layout(typeof(MainLayout))]
public partial class ScoringSetModal : ComponentBase
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; } = null!;
    [Parameter]
    public Guid ScoringSetId { get; set; }

    [Inject]
    private ScoringSetModalViewModel ViewModel { get; set; } = null!;

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
    }

    protected override async Task OnParametersSetAsync()
    {
        // Runs after every parameter set, including the first, so the view model is re-initialised
        // each time the parent passes parameters, such as a new ScoringSetId.
        await ViewModel.InitAsync(ModalDialogReference, ScoringSetId);
    }
}
