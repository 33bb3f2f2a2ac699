/*
 * Holds the state and actions behind the add-role dialog: a new InvestigationUserRoleUpdateModel
 * wrapped in an EditContext, the current role list pushed from the UI service, and the dialog
 * reference used to close the dialog. Init must run before Close or a successful save, since both
 * rely on the stored dialog reference. Dispose drops the role subscription.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.InvestigationUserRole;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.AddInvestigationUserRoleModal
{
    public class AddInvestigationUserRoleViewModel : ViewModelBase
    {
        private readonly IInvestigationUserRoleUiService investigationUserRoleUiService;
        private IEnumerable<InvestigationUserRoleModel> investigationUserRoles;
        private InvestigationUserRoleUpdateModel investigationUserRole;
        private EditContext editInvestigationUserRoleContext;
        /// <summary>
        /// Collects the subscriptions made in Init so that Dispose can end them together.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private ModalDialogReference modalDialogReference;

        public AddInvestigationUserRoleViewModel(IInvestigationUserRoleUiService investigationUserRoleUiService)
        {
            this.investigationUserRoleUiService = investigationUserRoleUiService;
            investigationUserRole = new InvestigationUserRoleUpdateModel();
            // The EditContext wraps the initial model instance, and both the form and
            // SaveInvestigationUserRole validate that same instance.
            this.EditInvestigationUserRoleContext = new EditContext(this.InvestigationUserRole);
        }

        public IEnumerable<InvestigationUserRoleModel> InvestigationUserRoles
        {
            get { return investigationUserRoles; }
            set { SetValue(ref investigationUserRoles, value, true); }
        }

        public InvestigationUserRoleUpdateModel InvestigationUserRole
        {
            get { return investigationUserRole; }
            set { SetValue(ref investigationUserRole, value, true); }
        }

        public EditContext EditInvestigationUserRoleContext
        {
            get { return editInvestigationUserRoleContext; }
            set { SetValue(ref editInvestigationUserRoleContext, value, true); }
        }

        public async Task SaveInvestigationUserRole(InvestigationUserRoleUpdateModel investigationUserRole)
        {
            // Validate runs the validators attached to the context and returns false while any
            // message remains; in that case nothing is created and the dialog stays open.
            if (EditInvestigationUserRoleContext.Validate())
            {
                // The role is created from the bound model. If this call throws, Close is skipped
                // and the exception reaches the caller.
                await investigationUserRoleUiService.CreateInvestigationUserRole(this.InvestigationUserRole);
                Close();
            }
        }

        public async Task Init(ModalDialogReference modalDialogReference)
        {
            this.modalDialogReference = modalDialogReference;

            // Subscribing before loading lets the roles published by LoadInvestigationUserRoles
            // flow into InvestigationUserRoles; the sink keeps the subscription so Dispose can end
            // it.
            subscriptionSink.Add(investigationUserRoleUiService.InvestigationUserRoles.Subscribe(roles => InvestigationUserRoles = roles));

            await investigationUserRoleUiService.LoadInvestigationUserRoles();
        }

        public void Close() => modalDialogReference.Close();

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }
    }
}
