/*
 * Holds the state of the location tree modal. Init supplies the dialog reference, the tree and the
 * initial selection, and clears IsLoading. Save closes the dialog with an Ok result carrying the
 * current selection, replacing null with an empty array so the caller receives an array on save.
 */
using System;
using System.Collections.Generic;
using Comet.Model.Location;
using Comet.Shared.Abstractions;
using Comet.DialogSystem;

namespace Comet.Shared.Components.Locations
{
	public class LocationTreeModalViewModel : ViewModelBase
	{
		private ModalDialogReference dialog;
		private List<LocationTreeModel> locations;
		private Guid[] selectedLocationIds;
		/// <summary>
		/// Stays true until Init has supplied the data.
		/// </summary>
		private bool isLoading = true;

		public LocationTreeModalViewModel()
		{
		}

		public List<LocationTreeModel> Locations
		{
			get { return locations; }
			set { SetValue(ref locations, value); }
		}

		public Guid[] SelectedLocationIds
		{
			get { return selectedLocationIds; }
			set { SetValue(ref selectedLocationIds, value, true); }
		}

		public bool IsLoading
		{
			get => isLoading;
			set => SetValue(ref isLoading, value);
		}

		public void Init(ModalDialogReference dialogReference, List<LocationTreeModel> locations, Guid[] selectedLocationIds)
		{
			dialog = dialogReference;
			Locations = locations;
			SelectedLocationIds = selectedLocationIds;
			IsLoading = false;
		}

		public void Save()
		{
			dialog.Close(ModalDialogResult.Ok(SelectedLocationIds ?? Array.Empty<Guid>()));
		}
	}
}
