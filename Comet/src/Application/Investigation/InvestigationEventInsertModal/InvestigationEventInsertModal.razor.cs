/*
 * Blazor modal component that hands its parameters to an injected view model and re-renders
 * whenever that view model raises PropertyChanged.
 */
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.InvestigationEventInsertModal
{
    [Layout(typeof(MainLayout))]
    public partial class InvestigationEventInsertModal
    {
        #region Params

        [Parameter] public ModalDialogReference? ModalDialogReference { get; set; }
        [Parameter] public Guid InvestigationId { get; set; }
        [Parameter] public Guid InvestigationEventId { get; set; }
        [Parameter] public bool InsertLeft { get; set; } = false;
        [Inject] InvestigationEventInsertModalViewModel ViewModel { get; set; }

        #endregion

        protected override async Task OnInitializedAsync()
        {
            // Subscribing before Init means property changes raised during initialization also
            // trigger a re-render.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                // InvokeAsync runs StateHasChanged on the renderer's dispatcher, because the event
                // may be raised off that context.
                await InvokeAsync(StateHasChanged);
            };

            ViewModel.Init(InvestigationId, InvestigationEventId, InsertLeft, ModalDialogReference);
            await base.OnInitializedAsync();
        }
    }
}
