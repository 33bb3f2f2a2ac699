/*
 * Backs the edit-role modal. InitAsync stores the dialog reference, fetches the role's update
 * model by id, builds an EditContext over it and then sets the loaded flag.
 * EditInvestigationUserRole validates through that context and only sends the changes and closes
 * when validation passes. Saving and closing both rely on fields that InitAsync sets, so it must
 * complete first.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.InvestigationUserRole;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.EditInvestigationUserRoleModal
{
    public class EditInvestigationUserRoleViewModel(IInvestigationUserRoleUiService investigationUserRoleUiService) : ViewModelBase
    {
        #region Parameters

        private Guid investigationUserRoleId;
        public Guid InvestigationUserRoleId
        {
            get => investigationUserRoleId;
            set => SetValue(ref investigationUserRoleId, value);
        }

        private bool investigationUserRoleIsLoaded;
        public bool InvestigationUserRoleIsLoaded
        {
            get => investigationUserRoleIsLoaded;
            set => SetValue(ref investigationUserRoleIsLoaded, value);
        }

        /// <summary>
        /// Starts as an empty instance so the property is non-null before InitAsync replaces it.
        /// </summary>
        private InvestigationUserRoleUpdateModel investigationUserRole = new();
        public InvestigationUserRoleUpdateModel InvestigationUserRole
        {
            get => investigationUserRole;
            set => SetValue(ref investigationUserRole, value, true);
        }
    
        private EditContext editInvestigationUserRoleContext;
        public EditContext EditInvestigationUserRoleContext
        {
            get => editInvestigationUserRoleContext;
            set => SetValue(ref editInvestigationUserRoleContext, value, true);
        }
        #endregion
        #region Methods

        public async Task EditInvestigationUserRole()
        {
            // Validate returns false when any validation message exists; then nothing is sent and
            // the modal stays open to show the messages.
            if (EditInvestigationUserRoleContext.Validate())
            {
                await investigationUserRoleUiService.EditInvestigationUserRole(InvestigationUserRoleId, InvestigationUserRole);
                // Reached only after the awaited save returns, so if the save throws, the dialog
                // stays open.
                Close();
            }
        }

        // To close the modal use modalDialogReference.
        private ModalDialogReference modalDialogReference;
        public async Task InitAsync(ModalDialogReference modalDialogReference, Guid investigationUserRoleId)
        {
            this.modalDialogReference = modalDialogReference;
            this.InvestigationUserRole = await investigationUserRoleUiService.GetInvestigationUserRole(investigationUserRoleId);
            this.InvestigationUserRoleId = investigationUserRoleId;
            // Built over the fetched instance, so edits bound through this context change the same
            // object that is later saved.
            EditInvestigationUserRoleContext = new EditContext(InvestigationUserRole);
            // Set last, so anything gated on this flag sees a ready EditContext.
            InvestigationUserRoleIsLoaded = true;
        }

        public void Close()
        {
            // Requires InitAsync to have stored the reference first.
            modalDialogReference.Close();
        }

        #endregion
    }
}
