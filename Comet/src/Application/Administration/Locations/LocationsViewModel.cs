/*
 * Backs the locations administration page. It loads every location, hands the list to the lookup
 * service and builds a tree for display. It tracks the selected node and derives the button states
 * from it. Each action (archive toggle, parent change, add, add sub-location, edit, delete) first
 * runs a confirmation or modal through the modal service. Only when that succeeds does it call a
 * service and reload everything through RefreshLocations, which re-resolves the selection and the
 * button states.
 */
using Comet.Model.Location;
using Comet.Services.Interface;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Administration.Locations
{
	public class LocationsViewModel : ViewModelBase
	{
		/// <summary>
		/// Used directly only for archive and delete; loading, tree building and parent changes go
		/// through locationUiService.
		/// </summary>
		private readonly ILocationRestService locationService;
		private readonly ICometModalUiService cometModalUiService;
		private readonly ILookupUiService lookupUiService;
		private readonly ILocationUiService locationUiService;
		/// <summary>
		/// Flat list from the last refresh, kept so it can be passed to the parent-picker modal.
		/// </summary>
		private List<LocationModel> locations;
		private LocationTreeModel selectedLocation;
		private List<LocationTreeModel> locationTree;
		private bool buttonsActive;
		private bool archivingEnabled;
		private bool locationsLoaded;
		private string toggleArchiveButtonString;

		public LocationsViewModel(ILocationRestService locationService, ICometModalUiService cometModalUiService, ILookupUiService lookupUiService, ILocationUiService locationUiService)
		{
			this.locationService = locationService;
			this.cometModalUiService = cometModalUiService;
			this.lookupUiService = lookupUiService;
			this.locationUiService = locationUiService;
			this.cometModalUiService = cometModalUiService;
			this.Location = new LocationUpdateModel();
			// Initial label, matching what RefreshButtonStates produces when nothing is selected.
			this.ToggleArchiveButtonString = "Archive Location";
		}

		public List<LocationTreeModel> LocationTree
		{
			get => this.locationTree;
			set => SetValue(ref this.locationTree, value);
		}

		public LocationUpdateModel Location { get; set; }

		public LocationTreeModel SelectedLocation
		{
			get => this.selectedLocation;
			set => SetValue(ref this.selectedLocation, value);
		}

		public bool ButtonsActive
		{
			get => this.buttonsActive;
			set => SetValue(ref this.buttonsActive, value);
		}

		public bool ArchivingEnabled
		{
			get => this.archivingEnabled;
			set => SetValue(ref this.archivingEnabled, value);
		}

		public bool LocationsLoaded
		{
			get => this.locationsLoaded;
			set => SetValue(ref this.locationsLoaded, value);
		}

		public string ToggleArchiveButtonString
		{
			get => this.toggleArchiveButtonString;
			set => SetValue(ref this.toggleArchiveButtonString, value);
		}

		public async Task InitAsync()
		{
			await RefreshLocations();
		}

		private async Task RefreshLocations()
		{
			// The flag passed to GetAllAsync is the same on every refresh.
			this.locations = await this.locationUiService.GetAllAsync(true);
			this.lookupUiService.SetLocations(locations);
			// The out value returned by BuildTree is discarded.
			this.LocationTree = this.locationUiService.BuildTree(this.locations, out var _);
			this.locationsLoaded = !(this.LocationTree == null);

			// The selection is looked up again by id in the rebuilt LocationTree so that it refers
			// to a fresh object. If that id is no longer found, for example after a delete, the
			// selection becomes null.
			this.SelectedLocation = this.SelectedLocation == null ? null :
				this.LocationTree?.FirstOrDefault(x => x.LocationId == this.SelectedLocation.LocationId);

			RefreshButtonStates();
		}

		private void RefreshButtonStates()
		{
			// Edit-style buttons need a selected location that is not archived, while the archive
			// toggle only needs a selection.
			ButtonsActive = SelectedLocation != null && !SelectedLocation.IsArchived;
			ArchivingEnabled = SelectedLocation != null;
			ToggleArchiveButtonString = SelectedLocation?.IsArchived == true ? "Unarchive Location" : "Archive Location";
		}

		public async Task ShowArchivingModal()
		{
			if (this.SelectedLocation == null)
			{
				return;
			}

			// The wording follows the current archived flag, but ArchiveAsync is called whichever
			// wording was shown.
			var actionString = SelectedLocation.IsArchived ? "Unarchive" : "Archive";
			var confirm = await this.cometModalUiService.ConfirmYesNoAsync($"{actionString} Location", $"Are you sure you want to {actionString} location \"{SelectedLocation.Name}\"?");
			if (confirm)
			{
				await this.locationService.ArchiveAsync(SelectedLocation.LocationId);
				await this.RefreshLocations();
			}
		}

		public async Task EditParentLocation()
		{
			if (this.SelectedLocation == null)
			{
				return;
			}

			// The full flat list and the current parent id are passed in, and the parent is
			// changed only when the modal reports success.
			var (isSuccess, parentLocationId) = await this.cometModalUiService.ShowLocationParentModal(locations, SelectedLocation.ParentLocationId);
			if (isSuccess)
			{
				await this.locationUiService.ChangeLocationParent(SelectedLocation.LocationId, parentLocationId);
				await this.RefreshLocations();
			}
		}

		public async Task ShowAddDialogAsync()
		{
			// Guid.Empty as the location id and no parent id are what the add dialog receives.
			var isSuccess = await this.cometModalUiService.ShowLocationModal(Guid.Empty, null);
			if (isSuccess)
			{
				await this.RefreshLocations();
			}
		}

		public async Task AddSubLocationAsync()
		{
			// The selected location's id becomes the parent of the new location.
			var isSuccess = await this.cometModalUiService.ShowLocationModal(Guid.Empty, SelectedLocation.LocationId);
			if (isSuccess)
			{
				await this.RefreshLocations();
			}
		}

		public async Task ShowEditDialogAsync()
		{
			var isSuccess = await this.cometModalUiService.ShowLocationModal(SelectedLocation.LocationId, null);
			if (isSuccess)
			{
				await this.RefreshLocations();
			}
		}

		public async Task ShowDeleteDialogAsync()
		{
			// Deletion runs only after a yes answer, and the tree is then reloaded.
			var confirmDelete = await this.cometModalUiService.ConfirmYesNoAsync("Delete Location", "Are you sure you want to delete the location \"" + SelectedLocation.Name + "\"? This action cannot be undone.");
			if (confirmDelete)
			{
				await this.locationService.DeleteAsync(SelectedLocation.LocationId);
				await this.RefreshLocations();
			}
		}

		public void SetSelectedLocation(Guid[] locationIds)
		{
			// Only the first id is used. A null array gives null, which clears the selection. An
			// empty array gives Guid.Empty, which matches no node unless a location has that id,
			// so the selection also becomes null.
			var locationId = locationIds?.FirstOrDefault();
			SelectedLocation = !locationId.HasValue ? null : LocationTree.FirstOrDefault(x => x.LocationId == locationId);
			RefreshButtonStates();
		}
	}
}
