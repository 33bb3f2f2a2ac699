/*
 * Backs a location picker whose parent binds either a single nullable id or an id array, and keeps
 * the two forms in step. Init stores the fixed options, callbacks and field expressions, then runs
 * SetParameters with initializing set. Later SetParameters calls act only on inputs whose
 * reference or value changed. Selections from the tree modal or from direct edits update both
 * properties and invoke both parent callbacks. The direct-edit handlers also notify the
 * EditContext. When archived locations are disallowed, the archived ids produced by BuildTree are
 * filtered out of the modal and rejected with an error toast.
 */
using Comet.Model.Location;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Comet.Shared.Components.Locations
{
	public class LocationSelectorViewModel: ViewModelBase
	{
		private readonly ICometModalUiService cometModalUiService;
		private readonly ILocationUiService locationUiService;
		private readonly IToastUiService toastUiService;

		public LocationSelectorViewModel(ICometModalUiService cometModalUiService, ILocationUiService locationUiService, IToastUiService toastUiService)
		{
			this.cometModalUiService = cometModalUiService;
			this.locationUiService = locationUiService;
			this.toastUiService = toastUiService;
		}
		/// <summary>
		/// Last parameter values seen by SetParameters; the two object fields are compared by
		/// reference, so a new collection with identical contents still counts as a change.
		/// </summary>
		private object locationsParam;
		private object selectedLocationIdsParam;
		private Guid? selectedLocationIdParam;
		public List<LocationTreeModel> Locations
		{
			get { return locations; }
			set { SetValue(ref locations, value, true); }
		}

		public Guid[] SelectedLocationIds
		{
			get { return selectedLocationIds; }
			set { SetValue(ref selectedLocationIds, value, true); }
		}
		public Guid? SelectedLocationId
		{
			get { return selectedLocationId; }
			set { SetValue(ref selectedLocationId, value); }
		}


		private List<LocationTreeModel> locations;
		/// <summary>
		/// Filled by BuildTree's out parameter and read when filtering the modal input and when
		/// validating a single selected id.
		/// </summary>
		private HashSet<Guid> archivedLocationIds;
		private Guid[] selectedLocationIds;
		private Guid? selectedLocationId;
		private bool allowMultiSelect;
		private bool allowArchived;
		private bool ready;

		public bool Ready { get => ready; set => SetValue(ref ready, value); }

		// Not a tracked property, InvokeAsync will repeatedly re-render if this is a logged property
		private EditContext inputEditContext = null!;
		private EventCallback<Guid[]> selectedLocationIdsChanged;
		private EventCallback<Guid?> selectedLocationIdChanged;
		private Expression<Func<Guid?>> selectedLocationIdExpression;
		private Expression<Func<Guid[]>> selectedLocationIdsExpression;
		
		public void Init(EditContext inputEditContext, IEnumerable<LocationModel> locations, Guid? selectedLocationId, Guid[] selectedLocationIds,
			bool allowMultiSelect, bool allowArchived, EventCallback<Guid?> selectedLocationIdChanged, EventCallback<Guid[]> selectedLocationIdsChanged,
			Expression<Func<Guid?>> selectedLocationIdExpression, Expression<Func<Guid[]>> selectedLocationIdsExpression)
		{
			this.allowMultiSelect = allowMultiSelect;
			this.allowArchived = allowArchived;
			this.selectedLocationIdChanged = selectedLocationIdChanged;
			this.selectedLocationIdsChanged = selectedLocationIdsChanged;
			this.selectedLocationIdExpression = selectedLocationIdExpression;
			this.selectedLocationIdsExpression = selectedLocationIdsExpression;
			SetParameters(inputEditContext, locations, selectedLocationId, selectedLocationIds, true);
		}

		public void SetParameters(EditContext inputEditContext, IEnumerable<LocationModel> locations, Guid? selectedLocationId, Guid[] selectedLocationIds, bool initializing = false)
		{
			this.inputEditContext = inputEditContext;
			// The tree is rebuilt and the archived set replaced whenever the caller passes a
			// different locations instance.
			if (initializing || locationsParam != locations)
			{
				locationsParam = locations;
				Ready = Ready || locations != null; //Only turn on ready if not already ready. This prevents the component from resetting in case the parent rebuilt the location models after an update
				Locations = locationUiService.BuildTree(locations, out archivedLocationIds);
			}
			if (initializing || selectedLocationIds != selectedLocationIdsParam)
			{
				selectedLocationIdsParam = selectedLocationIds;
				// A null array becomes empty, so the Length check below and the archived filter in
				// SelectButtonClicked need no null check.
				SelectedLocationIds = selectedLocationIds ?? Array.Empty<Guid>();

				// Keep selectedLocationId in sync with selectedLocationIds if it changed
				if (SelectedLocationIds.Length > 0 && SelectedLocationId != SelectedLocationIds[0])
					SelectedLocationId = SelectedLocationIds[0];
			}
			// This block runs after the array block, so the single id wins when both change
			// together: ids [A, B] with id C first sets SelectedLocationId to A, then back to C,
			// and SelectedLocationIds to [C].
			if (initializing || selectedLocationId != selectedLocationIdParam)
			{
				selectedLocationIdParam = selectedLocationId;
				SelectedLocationId = selectedLocationId;

				// Keep selectedLocationIds in sync with selectedLocationId if it changed
				if (SelectedLocationId != null && SelectedLocationId != Guid.Empty && SelectedLocationId != SelectedLocationIds?.FirstOrDefault())
					SelectedLocationIds = new[] { SelectedLocationId.Value };
			}
		}

		public async Task SelectButtonClicked()
		{
			// The filter is applied to the entries of the Locations list by their IsArchived flag;
			// previously chosen archived ids are likewise dropped from the preselection.
			var selectableLocations = allowArchived ? Locations : Locations.Where(l => !l.IsArchived).ToList();
			var selectedIds = allowArchived ? SelectedLocationIds : SelectedLocationIds.Where(id => !archivedLocationIds.Contains(id)).ToArray();
			var selectedLocationIds = await cometModalUiService.ShowLocationTreeModal(selectableLocations, selectedIds, allowMultiSelect);
			// A null result from the modal leaves the selection and callbacks untouched.
			if (selectedLocationIds != null)
			{
				SelectedLocationIds = selectedLocationIds;
				// An empty array clears the single id to null.
				SelectedLocationId = selectedLocationIds.Length > 0 ? selectedLocationIds[0] : (Guid?)null;
				// The array callback is invoked before the single-id callback.
				await selectedLocationIdsChanged.InvokeAsync(selectedLocationIds);
				await selectedLocationIdChanged.InvokeAsync(SelectedLocationId);
			}
		}

		/// <summary>
		/// Null input is ignored; otherwise the first element becomes the single id, or null for an
		/// empty array.
		/// </summary>
		public async Task SelectedLocationIdsChanged(Guid[] values)
		{
			if (values != null)
			{
				SelectedLocationIds = values;
				SelectedLocationId = values.Length > 0 ? values[0] : (Guid?)null;
				await selectedLocationIdsChanged.InvokeAsync(values);
				await selectedLocationIdChanged.InvokeAsync(SelectedLocationId);
				NotifyFieldChanged();
			}
		}

		public async Task SelectedLocationIdChanged(Guid? value)
		{
			// A rejected archived id changes no state and raises no callbacks or field
			// notification.
			if (ValidateArchivedLocation(value))
			{
				SelectedLocationId = value;
				SelectedLocationIds = value != null ? new[] { value.Value } : Array.Empty<Guid>();
				await selectedLocationIdChanged.InvokeAsync(value);
				await selectedLocationIdsChanged.InvokeAsync(SelectedLocationIds);
				NotifyFieldChanged();
			}
		}

		/// <summary>
		/// Only one field is reported: if both expressions are set, the array expression is used
		/// because it is assigned last. With neither set, nothing is notified.
		/// </summary>
		public void NotifyFieldChanged()
		{
			if (inputEditContext == null)
				return;

			FieldIdentifier? changedFieldIdentifier = null;

			if (selectedLocationIdExpression != null)
				changedFieldIdentifier = FieldIdentifier.Create(selectedLocationIdExpression);
			if (selectedLocationIdsExpression != null)
				changedFieldIdentifier = FieldIdentifier.Create(selectedLocationIdsExpression);

			if (changedFieldIdentifier != null)
				inputEditContext.NotifyFieldChanged(changedFieldIdentifier.Value);
		}

		private bool ValidateArchivedLocation(Guid? value)
		{
			// Passes when archived ids are allowed, when the value is null, or when no archived
			// set has been built yet.
			if (!allowArchived && value != null && archivedLocationIds?.Contains(value.Value) == true)
			{
				toastUiService.ShowError("Invalid Location", "Archived locations cannot be selected.");
				return false;
			}
			return true;
		}
	}

}
