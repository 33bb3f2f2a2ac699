/*
 * Displays a create-or-edit form for a location. Its state and logic live in the injected view
 * model, which is given the dialog reference, the location id and the optional parent id. The view
 * model's property changes trigger a re-render, and the view model is disposed with the component.
 */
using Comet.Model.Location;
using Comet.RestServices.Interfaces;
using Comet.Shared;
using Comet.Shared.Abstractions;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Notifications;
using Comet.DialogSystem;

namespace Comet.Application.Administration.Locations
{
	[Layout(typeof(MainLayout))]
	public partial class LocationModal : IDisposable
	{
		[Parameter]
		public ModalDialogReference ModalDialogReference { get; set; }

		[Parameter]
		public Guid LocationId { get; set; }

		[Parameter]
		public Guid? ParentLocationId { get; set; }

		[Inject] private LocationModalViewModel ViewModel { get; set; }

		protected override async Task OnInitializedAsync()
		{
			// Subscribing before InitAsync lets changes raised during initialization redraw the
			// form, and InvokeAsync runs StateHasChanged on the renderer's context.
			ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
			await ViewModel.InitAsync(this.ModalDialogReference, LocationId, ParentLocationId);
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			ViewModel.Dispose();
		}
	}
}
