/*
 * Code-behind for a Syncfusion tree view of locations that hands its state to an injected
 * LocationTreeViewModel. OnInitialized subscribes re-rendering to every view model property change
 * and then initializes the view model with the first parameter values. Later OnParametersSet calls
 * pass only Locations and SelectedLocationIds, so AllowMultiSelect, ExpandToSelectedLocation and
 * the callback are read once.
 */
using System;
using System.Collections.Generic;
using Comet.Model.Location;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;

namespace Comet.Shared.Components.Locations
{
	public partial class LocationTree
	{
		[Parameter] public RenderFragment<LocationTreeModel> NodeTemplate { get; set; }
		[Parameter] public List<LocationTreeModel> Locations { get; set; }
		[Parameter] public bool AllowMultiSelect { get; set; }
		[Parameter] public Guid[] SelectedLocationIds { get; set; }
		[Parameter] public bool ExpandToSelectedLocation { get; set; }
		[Parameter] public bool ShowCheckbox { get; set; } = true;
		[Parameter] public EventCallback<NodeSelectEventArgs> NodeSelected { get; set; }
		[Parameter] public EventCallback<Guid[]> SelectedLocationIdsChanged { get; set; }

		private SfTreeView<LocationTreeModel> treeView;

		[Inject] LocationTreeViewModel ViewModel { get; set; }

		protected override void OnInitialized()
		{
			// Subscribing before Init means property changes raised during Init also schedule a
			// render.
			ViewModel.PropertyChanged += (_, _) => InvokeAsync(StateHasChanged);
			ViewModel.Init(Locations, SelectedLocationIds, AllowMultiSelect, ExpandToSelectedLocation, SelectedLocationIdsChanged);
		}

		protected override void OnParametersSet()
		{
			ViewModel.SetParameters(Locations, SelectedLocationIds);
		}
	}
}
