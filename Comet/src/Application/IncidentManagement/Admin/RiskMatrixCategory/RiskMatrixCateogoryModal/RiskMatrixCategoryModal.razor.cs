/*
 * Hosts the risk matrix category dialog. It re-renders whenever the injected view model raises a
 * property change, and on first initialization it hands the dialog reference and the optional
 * category to the view model's Init.
 */
using Comet.Application.IncidentManagement.Admin.RiskMatrixCategory.RiskMatrixCategoryDialog;
using Comet.DialogSystem;
using Comet.Model.RiskMatrixCategory;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixCategory.RiskMatrixCateogoryModal;

[Layout(typeof(Comet.Shared.MainLayout))]
public partial class RiskMatrixCategoryModal : ComponentBase
{
	[Inject] RiskMatrixCategoryModalViewModel ViewModel { get; set; }
	[Parameter] public ModalDialogReference ModalDialogReference { get; set; }
	[Parameter] public RiskMatrixCategoryModel RiskMatrixCategory { get; set; }

	protected override void OnInitialized()
	{
		ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
		ViewModel.Init(ModalDialogReference, RiskMatrixCategory);
	}

	void BeforeOpen(BeforeOpenEventArgs args)
	{
		// Clearing MaxHeight before the popup opens removes the height cap, so the dialog can size
		// to its content.
		args.MaxHeight = null;
	}
}
