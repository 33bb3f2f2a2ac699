/*
 * Drives the add/edit severity dialog. Init copies an existing severity's Name and Description
 * into a new update model, or starts a blank one, and builds the EditContext over that model.
 * SaveAsync validates the context, then updates or creates through the severity UI service and
 * closes the dialog. Init must run before SaveAsync, since it sets the dialog reference, the model
 * and the context.
 */
using Comet.DialogSystem;
using Comet.Model.RiskMatrixSeverity;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixSeverity.RiskMatrixSeverityDialog
{
    /// <summary>
    /// ViewModel for the Risk Matrix Severity Modal. 
    /// </summary>
    public class RiskMatrixSeverityModalViewModel : ViewModelBase
    {
        private readonly IRiskMatrixSeverityUiService riskMatrixSeverityUiService;
        private bool isLoading;
        /// <summary>
        /// Set only when Init gets an existing severity; a value makes SaveAsync update, and null
        /// makes it create.
        /// </summary>
        private Guid? severityId;
        private ModalDialogReference modalDialogReference = default!;
        private RiskMatrixSeverityUpdateModel riskMatrixSeverity = default!;

        /// <summary>
        /// Placeholder over an empty object so the property is never null before Init replaces it.
        /// </summary>
        public EditContext EditContext { get; private set; } = new EditContext(new object());

        /// <summary>
        /// ViewModel for the Risk Matrix Severity Modal. Make sure to call Init.
        /// </summary>
        public RiskMatrixSeverityModalViewModel(IRiskMatrixSeverityUiService riskMatrixSeverityUiService)
        {
            this.riskMatrixSeverityUiService = riskMatrixSeverityUiService;
        }

        public RiskMatrixSeverityUpdateModel RiskMatrixSeverity
        {
            get => riskMatrixSeverity;
            set => SetValue(ref riskMatrixSeverity, value, true);
        }

        public bool IsLoading
        {
            get => isLoading;
            set => SetValue(ref isLoading, value, false);
        }

        /// <summary>
        /// Initializes the ViewModel.
        /// </summary>
        public void Init(ModalDialogReference modalDialogReference, RiskMatrixSeverityModel riskMatrixSeverity)
        {
            IsLoading = true;
            this.modalDialogReference = modalDialogReference;

            if (riskMatrixSeverity is not null)
            {
                severityId = riskMatrixSeverity.RiskMatrixSeverityId;

                // Edits go to this copy, leaving the passed-in model untouched.
                RiskMatrixSeverity = new RiskMatrixSeverityUpdateModel()
                {
                    Name = riskMatrixSeverity.Name,
                    Description = riskMatrixSeverity.Description,
                };
            }
            else
            {
                RiskMatrixSeverity = new RiskMatrixSeverityUpdateModel();
            }

            // Built after the assignment so validation targets the same instance the form edits
            // and SaveAsync sends.
            EditContext = new EditContext(RiskMatrixSeverity);

            IsLoading = false;
        }

        public async Task SaveAsync()
        {
            // Invalid input sends nothing and leaves the dialog open.
            if (EditContext.Validate())
            {
                if (severityId.HasValue)
                {
                    await riskMatrixSeverityUiService.UpdateRiskMatrixSeverity(severityId.Value, RiskMatrixSeverity);
                }
                else
                {
                    await riskMatrixSeverityUiService.CreateRiskMatrixSeverity(RiskMatrixSeverity);
                }
                // Reached only after the service call completes without throwing.
                modalDialogReference.Close();
            }
        }
    }
}
