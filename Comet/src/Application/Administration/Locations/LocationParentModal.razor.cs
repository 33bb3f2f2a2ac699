/*
 * Holds the parameters for a parent-picker modal: the dialog reference, the candidate locations,
 * and the current parent id, which is null when there is none.
 */
using Comet.Model.Location;
using Comet.DialogSystem;
using Comet.Shared;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Administration.Locations
{
	[Layout(typeof(MainLayout))]
	public partial class LocationParentModal
	{
		[Parameter]
		public ModalDialogReference ModalDialogReference { get; set; }

		[Parameter]
		public List<LocationModel> Locations { get; set; }

		[Parameter]
		public Guid? ParentLocationId { get; set; }
	}
}
