/*
 * View model for the audit vendor page. InitAsync subscribes to the service's vendor stream, so
 * each emitted collection is stored in AuditVendors, whose SetValue setter raises PropertyChanged
 * for the page; it then asks the service to load. Create, edit and delete show a modal, then call
 * the service, and they never assign the list themselves, so it changes only through that
 * subscription. Dispose ends the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Model.AuditVendor;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Admin.AuditVendors
{
    public class AuditVendorsViewModel : ViewModelBase, IDisposable
    {
        private ICometModalUiService cometModalUiService;
        private IAuditVendorsUiService auditVendorsUiService;

        private IEnumerable<AuditVendorModel> auditVendors;

        /// <summary>
        /// Collects the subscriptions made in InitAsync; disposing it unsubscribes them all.
        /// </summary>
        private readonly CompositeDisposable subscriptionsink = new CompositeDisposable();

        public AuditVendorsViewModel(ICometModalUiService cometModalUiService, IAuditVendorsUiService auditVendorsUiService)
        {
            this.cometModalUiService = cometModalUiService;
            this.auditVendorsUiService = auditVendorsUiService;
        }

        public IEnumerable<AuditVendorModel> AuditVendors { get => auditVendors; set => this.SetValue(ref auditVendors, value); }

        public void Dispose()
        {
            this.subscriptionsink.Dispose();
        }

        public async Task InitAsync()
        {
            // Subscribing before loading ensures the collection produced by the load reaches
            // OnNextAuditVendors.
            this.subscriptionsink.Add(this.auditVendorsUiService.AuditVendors.Subscribe(this.OnNextAuditVendors));
            await this.auditVendorsUiService.LoadAuditVendorsAsync();
        }

        public void OnNextAuditVendors(IEnumerable<AuditVendorModel> incomingAuditVendors)
        {
            this.AuditVendors = incomingAuditVendors;
        }

        public async void ShowCreateDialog()
        {
            // The modal returns null when no name is entered through it, and in that case nothing
            // is created.
            string textInput = await cometModalUiService.ShowTextInputModalAsync("Add Vendor", string.Empty, "Vendor Name");

            if (textInput != null)
            {
                var createModel = new AuditVendorUpdateModel()
                {
                    Name = textInput
                };
                await auditVendorsUiService.CreateAuditVendorAsync(createModel);
            }
        }

        public async void ShowEditDialog(Guid auditVendorId)
        {
            // The stored record is fetched so the modal opens with the current name and its other
            // fields are kept when only the name is replaced.
            AuditVendorUpdateModel updateModel = await this.auditVendorsUiService.GetAuditVendorAsync(auditVendorId);
            string textInput = await cometModalUiService.ShowTextInputModalAsync("Edit Vendor", updateModel.Name, "Vendor Name");

            if (textInput != null)
            {
                updateModel.Name = textInput;
                await auditVendorsUiService.UpdateAuditVendorAsync(auditVendorId, updateModel);
            }
        }

        public async Task ShowDeleteConfirmationModalAsync(Guid auditVendorId)
        {
            // Deletion runs only on a yes answer; a no leaves the vendor untouched.
            bool result = await cometModalUiService.ConfirmYesNoAsync("Delete Vendor", "Are you sure that you want to delete this vendor, this action cannot be undone.");
            if (result)
            {
                await auditVendorsUiService.DeleteAuditVendorAsync(auditVendorId);
            }
        }
    }
}
