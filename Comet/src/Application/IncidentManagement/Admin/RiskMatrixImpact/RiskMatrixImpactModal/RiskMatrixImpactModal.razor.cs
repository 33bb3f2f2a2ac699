/*
 * Code-behind for a modal that works on a risk matrix impact: at initialization it hands the
 * dialog reference and model to an injected view model, re-renders whenever that view model raises
 * property changes, and disposes it with the component.
 */
#nullable enable
using Comet.Application.IncidentManagement.Admin.RiskMatrixImpact.RiskMatrixImpactDialog;
using Comet.DialogSystem;
using Comet.Model.RiskMatrixImpact;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Popups;
using Comet.Shared;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixImpact.RiskMatrixImpactModal
{
    [Layout(typeof(MainLayout))]
    public partial class RiskMatrixImpactModal : IDisposable
    {
        [Inject] private RiskMatrixImpactModalViewModel? ViewModel { get; set; }
        [Parameter] public ModalDialogReference? ModalDialogReference { get; set; }
        [Parameter] public RiskMatrixImpactModel? RiskMatrixImpact { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Subscribed before Init, so changes raised during initialization also re-render;
            // InvokeAsync runs StateHasChanged on the renderer's context.
            ViewModel!.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            // Both parameters may still be null here and are passed on as given.
            await ViewModel.Init(ModalDialogReference, RiskMatrixImpact);
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }

        private void BeforeOpen(BeforeOpenEventArgs args)
        {
            // Utilisé pour mettre la valeur null au maxheight par default de syncfusion
            args.MaxHeight = null;
        }
    }
}
