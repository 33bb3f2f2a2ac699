/*
 * Backs the add/edit location dialog. InitAsync picks the mode from the location id, loads or
 * creates the model and binds a new EditContext to it. SaveAsync validates that context, then adds
 * or updates, reloads the location lookups and closes the dialog. Name lives apart from the model
 * and is copied in at init and back at save, so InitAsync must run before SaveAsync.
 */
using Comet.DialogSystem;
using Comet.Model.Location;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Comet.Services.Interface;
using System.Threading.Tasks;

namespace Comet.Application.Administration.Locations
{
    public class LocationModalViewModel : ViewModelBase, IDisposable
    {
        private readonly ILocationUiService locationUiService;
        private readonly ILookupUiService lookupUiService;

        private ModalDialogReference modalDialogReference;
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        private LocationUpdateModel location = new LocationUpdateModel();
        private EditContext editContext;
        private Guid locationId;

        string name; //need to have this here as the TextBox's ValueChanged does not trigger the Location's property changed

        public LocationModalViewModel(ILocationUiService locationUiService,
                                    ILookupUiService lookupUiService)
        {
            this.locationUiService = locationUiService;
            this.lookupUiService = lookupUiService;
            // Placeholder so EditContext is non-null before InitAsync, which replaces it once the
            // real model is known.
            editContext = new EditContext(location);
        }

        public EditContext EditContext { get => editContext; set => SetValue(ref editContext, value); }
        public LocationUpdateModel Location { get => location; set => SetValue(ref location, value); }
        public string Name { get => name; set => SetValue(ref name, value, false); }
        /// <summary>
        /// An empty Guid means add mode; any other id means editing that location.
        /// </summary>
        public bool IsEdit => this.locationId != Guid.Empty;
        public string Title => IsEdit ? "Edit Location" : "Add Location";

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task InitAsync(ModalDialogReference modalDialogReference, Guid locationId, Guid? parentLocationId)
        {
            this.modalDialogReference = modalDialogReference;
            this.locationId = locationId;
            if (IsEdit)
            {
               // If the lookup returns null, editing goes on with a blank model under the same id.
               Location = await locationUiService.GetByIdAsync(locationId) ?? new LocationModel();
            }
            else
            {
                Location = new LocationUpdateModel() { ParentLocationId = parentLocationId };
            }
            // Rebuilt because an EditContext stays tied to the model it was built on; the old one
            // would validate the previous Location.
            EditContext = new EditContext(Location);
            Name = Location.Name;
        }

        public async Task SaveAsync()
        {
            // Copied first so validation checks the text the user typed.
            Location.Name = Name;
            // On failure nothing is saved and the dialog stays open.
            if (EditContext.Validate())
            {
               if (IsEdit) { await locationUiService.UpdateLocation(locationId, Location); }
               else { await locationUiService.AddLocation(Location); }
               await lookupUiService.LoadLocationsAsync();
               modalDialogReference.Close();
            }
        }
    }
}
