/*
 * Code-behind for a modal that hands its dialog parameters to an injected view model. It
 * re-renders whenever that view model raises PropertyChanged, and it disposes the view model
 * together with the component.
 */
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using Comet.Shared;

namespace Comet.Application.Investigation.PreventativeActions
{
    [Layout(typeof(MainLayout))]
    public partial class PreventativeActionModal : IDisposable
    {
        [Inject]
        private PreventativeActionModalViewModel ViewModel { get; set; }

        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public Guid CometFactorId { get; set; }

        [Parameter]
        public Guid RootCauseId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the renderer's synchronization context. Property
            // changes arrive from view-model callbacks rather than from a UI event, so they need
            // this dispatch.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            await ViewModel.InitAsync(CometFactorId, RootCauseId);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);

            ViewModel.Dispose();
        }
    }
}
