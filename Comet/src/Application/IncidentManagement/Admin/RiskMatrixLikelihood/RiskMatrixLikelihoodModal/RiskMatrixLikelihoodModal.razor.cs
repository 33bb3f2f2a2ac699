/*
 * Code-behind for the likelihood dialog: it hands its parameters to the injected view model and
 * re-renders whenever a view-model property changes.
 */
using Comet.Application.IncidentManagement.Admin.RiskMatrixLikelihood.RiskMatrixLikelihoodDialog;
using Comet.DialogSystem;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixLikelihood.RiskMatrixLikelihoodModal
{
    [Layout(typeof(MainLayout))]
    public partial class RiskMatrixLikelihoodModal
    {
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public RiskMatrixLikelihoodModel RiskMatrixLikelihood { get; set; }

        [Inject]
        private RiskMatrixLikelihoodModalViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            // Hooked up before Init so that the IsLoading and model changes Init makes trigger a
            // render; InvokeAsync runs that render on the component's dispatcher.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            ViewModel.Init(ModalDialogReference, RiskMatrixLikelihood);
        }

        private void BeforeOpen(BeforeOpenEventArgs args)
        {
            // Clears the maximum height the dialog would otherwise apply when it opens.
            args.MaxHeight = null;
        }
    }
}
