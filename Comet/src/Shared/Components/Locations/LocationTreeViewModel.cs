/*
 * Translates between the Guid ids used by callers and the string node ids held for the Syncfusion
 * tree. Init stores the fixed options and callback, then calls SetParameters with initializing
 * set. Later calls react only when the list or id array reference changes. When the list is loaded
 * or replaced, single-select mode with expansion enabled computes ExpandedLocations from the
 * ancestors of the first selected id. NodeChecked converts the string selection back to Guids and
 * sends it to the parent callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Comet.Model.Location;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;

namespace Comet.Shared.Components.Locations
{
	public class LocationTreeViewModel : ViewModelBase
	{
		public List<LocationTreeModel> Locations
		{
			get { return locations; }
			set { SetValue(ref locations, value, true); }
		}

		public string[] SelectedLocations
		{
			get { return selectedLocations; }
			set { SetValue(ref selectedLocations, value); }
		}
		public string[] ExpandedLocations
		{
			get { return expandedLocations; }
			set { SetValue(ref expandedLocations, value); }
		}

		private bool allowMultiSelect;
		private bool expandToSelectedLocation;
		private List<LocationTreeModel> locations;
		private object selectedLocationIdsParam;
		private string[] selectedLocations;
		private string[] expandedLocations;
		private EventCallback<Guid[]> selectedLocationIdsChanged;

		public void Init(List<LocationTreeModel> locations, Guid[] selectedLocationIds, bool allowMultiSelect, bool expandToSelectedLocation, EventCallback<Guid[]> SelectedLocationIdsChanged)
		{
			this.allowMultiSelect = allowMultiSelect;
			this.expandToSelectedLocation = expandToSelectedLocation;
			this.selectedLocationIdsChanged = SelectedLocationIdsChanged;
			SetParameters(locations, selectedLocationIds, true);
		}

		public void SetParameters(List<LocationTreeModel> locations, Guid[] selectedLocationIds, bool initializing = false)
		{
			// Re-expansion is tied to the list being loaded or replaced; a change of selected ids
			// alone does not expand the tree.
			bool expanded = initializing;
			if (initializing || this.locations != locations)
			{
				Locations = locations;
				expanded = true;
			}
			if (initializing || selectedLocationIds != selectedLocationIdsParam)
			{
				selectedLocationIdsParam = selectedLocationIds;
				// Written to the field, bypassing SetValue, so the new selection raises no
				// property-change notification.
				selectedLocations = selectedLocationIds == null ? Array.Empty<string>() : selectedLocationIds.Select(l => l.ToString()).ToArray();
			}
			if (expanded && expandToSelectedLocation && !allowMultiSelect)
			{
				ExpandPathToSelectedLocation();
			}
		}

		public Task NodeChecked(NodeCheckEventArgs args)
		{
			// In single-select mode a check replaces the whole selection with that node alone.
			if (!allowMultiSelect && args.Action == "check")
			{
				selectedLocations = new[] { args.NodeData.Id };
			}
			// Each selected string must parse as a Guid, or Guid.Parse throws.
			var selectedLocationIds = SelectedLocations?.Select(Guid.Parse).ToArray() ?? Array.Empty<Guid>();
			return selectedLocationIdsChanged.InvokeAsync(selectedLocationIds);
		}

		private void ExpandPathToSelectedLocation()
		{
			if (selectedLocations == null || selectedLocations.Length == 0)
			{
				return;
			}
			var selectedLocationId = Guid.Parse(selectedLocations[0]);
			var ids = new List<string>();
			// Walks ParentLocationId links through the flat Locations list. Example: selected C,
			// whose parent is B, whose parent is A at the root, gives ids [B, A], and C itself is
			// not included. The walk stops at a null parent or at a parent id missing from the
			// list.
			var location = Locations.FirstOrDefault(l => l.LocationId == selectedLocationId);
			Guid? parentId = location?.ParentLocationId;
			while (parentId != null)
			{
				ids.Add(parentId.Value.ToString());
				location = Locations.FirstOrDefault(l => l.LocationId == parentId.Value);
				parentId = location?.ParentLocationId;
			}
			ExpandedLocations = ids.ToArray();
		}
	}
}
