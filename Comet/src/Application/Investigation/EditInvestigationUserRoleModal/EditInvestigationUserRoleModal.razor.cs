/*
 * Code-behind for a modal that edits one investigation user role; it hands the dialog reference
 * and role id to its view model and re-renders on each view-model PropertyChanged.
 */
using Microsoft.AspNetCore.Components;
using Comet.Application.Investigation.EditInvestigationUserRoleModal;
using Comet.DialogSystem;
using System;
using System.Threading.Tasks;
using Comet.Resources.InvestigateModule.Admin.InvestigationUserRoles;

namespace Comet.Application.Investigation.EditInvestigationUserRoleModal
{
    public partial class EditInvestigationUserRoleModal
    {
        #region Parameters
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public Guid InvestigationUserRoleId { get; set; }

        #endregion
        #region Dependency Injection

        [Inject] private EditInvestigationUserRoleViewModel ViewModel { get; set; }

        #endregion

        #region Life Cycle Events

        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            // The handler is attached before this call, so the loaded flag set at the end of
            // InitAsync triggers a render.
            await ViewModel.InitAsync(ModalDialogReference, InvestigationUserRoleId);
        }
        #endregion
    }
}
