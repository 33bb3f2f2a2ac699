/*
 * Drives the create/edit dialog for a risk-matrix likelihood. Init copies the given likelihood's
 * name and description into a separate update model, or starts a blank one when none is given, and
 * binds a fresh EditContext to it. SaveAsync validates that context, updates when an id was
 * captured or creates otherwise, and then closes the dialog. Init must run before SaveAsync, since
 * SaveAsync uses the dialog reference that Init stores.
 */
using Comet.DialogSystem;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixLikelihood.RiskMatrixLikelihoodDialog
{
    public class RiskMatrixLikelihoodModalViewModel : ViewModelBase
    {
        private readonly IRiskMatrixLikelihoodUiService riskMatrixLikelihoodUiService;

        /// <summary>
        /// Placeholder that keeps the property non-null until Init replaces it with a context bound
        /// to the update model.
        /// </summary>
        public EditContext EditContext { get; private set; } = new(new object());

        private bool isLoading;

        /// <summary>
        /// Set only when an existing likelihood is edited; its presence is what makes SaveAsync
        /// update rather than create.
        /// </summary>
        private Guid? likelihoodId;

        private ModalDialogReference modalDialogReference;

        private RiskMatrixLikelihoodUpdateModel riskMatrixLikelihood;

        public RiskMatrixLikelihoodModalViewModel(IRiskMatrixLikelihoodUiService riskMatrixLikelihoodUiService)
        {
            this.riskMatrixLikelihoodUiService = riskMatrixLikelihoodUiService;
        }

        public RiskMatrixLikelihoodUpdateModel RiskMatrixLikelihood
        {
            get => riskMatrixLikelihood;
            set => SetValue(ref riskMatrixLikelihood, value);
        }

        public bool IsLoading
        {
            get => isLoading;
            set => SetValue(ref isLoading, value);
        }

        public void Init(ModalDialogReference modalDialogReference, RiskMatrixLikelihoodModel riskMatrixLikelihood)
        {
            IsLoading = true;
            this.modalDialogReference = modalDialogReference;
            if (riskMatrixLikelihood != null)
            {
                likelihoodId = riskMatrixLikelihood.RiskMatrixLikelihoodId;
                // Form edits go to this new object, not the passed-in model, so the original stays
                // unchanged until it is saved.
                RiskMatrixLikelihood = new RiskMatrixLikelihoodUpdateModel
                {
                    Name = riskMatrixLikelihood.Name,
                    Description = riskMatrixLikelihood.Description
                };
            }
            else
            {
                RiskMatrixLikelihood = new RiskMatrixLikelihoodUpdateModel();
            }

            EditContext = new EditContext(RiskMatrixLikelihood);
            IsLoading = false;
        }

        public async Task SaveAsync()
        {
            if (EditContext.Validate())
            {
                if (likelihoodId.HasValue)
                {
                    await riskMatrixLikelihoodUiService.UpdateRiskMatrixLikelihood(likelihoodId.Value, RiskMatrixLikelihood);
                }
                else
                {
                    await riskMatrixLikelihoodUiService.CreateRiskMatrixLikelihood(RiskMatrixLikelihood);
                }

                // Reached only after validation passes and the service call completes; if the call
                // throws, the dialog stays open.
                modalDialogReference.Close();
            }
        }
    }
}
