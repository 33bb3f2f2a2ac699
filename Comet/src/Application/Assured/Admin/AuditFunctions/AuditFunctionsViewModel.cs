/*
 * Holds the list of audit functions shown on an admin page and drives the create, edit and delete
 * dialogs for it. InitAsync subscribes to the UI service's AuditFunctions stream, then asks that
 * service to load, so each list the service pushes lands in AuditFunctions through
 * OnNextAuditFunctions. The dialog methods collect input through the modal service and pass
 * changes to the audit-functions service, but they never assign the list themselves. Dispose ends
 * the subscription taken in InitAsync.
 */
using Comet.Model.AuditFunction;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditFunctions
{
    public class AuditFunctionsViewModel : ViewModelBase, IDisposable
    {
        private IAuditFunctionsUiService auditFunctionsUiService;
        private ICometModalUiService cometModalUiService;
        private IEnumerable<AuditFunctionModel> auditFunctions;

        /// <summary>
        /// Collects the subscription made in InitAsync so that Dispose can end it in one call.
        /// </summary>
        private CompositeDisposable subscriptionSink = new CompositeDisposable();

        public AuditFunctionsViewModel(IAuditFunctionsUiService auditFunctionsUiService, ICometModalUiService cometModalUiService)
        {
            this.auditFunctionsUiService = auditFunctionsUiService;
            this.cometModalUiService = cometModalUiService;

        }
        public IEnumerable<AuditFunctionModel> AuditFunctions
        {
            get => this.auditFunctions;
            set => this.SetValue(ref this.auditFunctions, value, true);
        }
        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }
        public async Task InitAsync()
        {
            // The subscription is made before the load starts, so a list the load publishes
            // reaches this view model rather than being missed.
            this.subscriptionSink.Add(this.auditFunctionsUiService.AuditFunctions.Subscribe(this.OnNextAuditFunctions));

            await this.auditFunctionsUiService.LoadAuditFunctionsAsync();
        }

        public void OnNextAuditFunctions(IEnumerable<AuditFunctionModel> incomingAuditFunctions)
        {
            this.AuditFunctions = incomingAuditFunctions;
        }
        public async Task ShowCreateDialogAsync()
        {
            string result = await this.cometModalUiService.ShowTextInputModalAsync("Add Function", string.Empty, "Function Name");

            // A null result skips the create call. Any non-null text is sent as the name,
            // including an empty string.
            if (result != null)
            {
                var createUpdateModel = new AuditFunctionUpdateModel { Name = result };
                await this.auditFunctionsUiService.CreateAuditFunctionAsync(createUpdateModel);
            }
        }
        public async Task ShowEditDialogAsync(Guid auditFunctionId)
        {
            AuditFunctionUpdateModel updateModel = await this.auditFunctionsUiService.GetAuditFunctionById(auditFunctionId);
            // If the lookup finds nothing, no dialog is shown and nothing is updated.
            if (updateModel == null)
            {
                return;
            }

            // The dialog opens prefilled with the current name, so leaving it unchanged still
            // sends an update with the same name.
            string result = await this.cometModalUiService.ShowTextInputModalAsync("Edit Functions", updateModel.Name, "Function Name");

            if (result != null)
            {
                updateModel.Name = result;
                await this.auditFunctionsUiService.UpdateAuditFunctionAsync(auditFunctionId, updateModel);
            }
        }
        /// <summary>
        /// This is async void, so nothing may escape it: a function the lookup no longer finds
        /// (read as null) is not offered for deletion.
        /// </summary>
        public async void ShowDeleteConfirmationDialogAsync(Guid auditFunctionId)
        {
            AuditFunctionUpdateModel updateModel = await this.auditFunctionsUiService.GetAuditFunctionById(auditFunctionId);
            if (updateModel == null)
            {
                return;
            }

            bool result = await this.cometModalUiService.ConfirmYesNoAsync("Delete " + updateModel.Name, "Are you sure that you want to Delete this Audit Function? This action cannot be undone.");

            // The service is called only on a yes answer. A no answer leaves the function in
            // place.
            if (result)
            {
                await this.auditFunctionsUiService.DeleteAuditfunctionAsync(auditFunctionId);
            }
        }
    }
}
