/*
 * Drives a dialog that either creates or edits a risk matrix category. Init copies the name and
 * abbreviation of a given category into a fresh update model and keeps its id. With no category,
 * Init keeps the empty model made in the constructor. In both cases it builds the EditContext over
 * that model. SaveAsync validates through the EditContext, then updates if an id was kept and
 * creates otherwise, and closes the dialog. Init must run before SaveAsync, which relies on the
 * EditContext and dialog reference that Init sets.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.RiskMatrixCategory;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixCategory.RiskMatrixCategoryDialog;

public class RiskMatrixCategoryModalViewModel : ViewModelBase
{
	readonly IRiskMatrixCategoryUiService riskMatrixCategoryUiService;
	private bool isLoading;
	/// <summary>
	/// Null means a new category; Init sets it only when editing, and SaveAsync uses it to choose
	/// update over create.
	/// </summary>
	private Guid? categoryId;
	private ModalDialogReference modalDialogReference;
	private RiskMatrixCategoryUpdateModel riskMatrixCategory;
	public EditContext EditContext { get; private set; }
	public Dictionary<string, object> htmlAttribute = new Dictionary<string, object>() { { "maxlength", "3" } };

	public RiskMatrixCategoryModalViewModel(IRiskMatrixCategoryUiService riskMatrixCategoryUiService)
	{
		this.riskMatrixCategoryUiService = riskMatrixCategoryUiService;
		riskMatrixCategory = new RiskMatrixCategoryUpdateModel();
	}

	public RiskMatrixCategoryUpdateModel RiskMatrixCategory
	{
		get => riskMatrixCategory;
		set => SetValue(ref riskMatrixCategory, value);
	}

	public bool IsLoading
	{
		get => isLoading;
		set => SetValue(ref isLoading, value);
	}

	public void Init(ModalDialogReference modalDialogReference, RiskMatrixCategoryModel riskMatrixCategory)
	{
		IsLoading = true;
		this.modalDialogReference = modalDialogReference;
		if (riskMatrixCategory != null)
		{
			categoryId = riskMatrixCategory.RiskMatrixCategoryId;
			RiskMatrixCategory = new RiskMatrixCategoryUpdateModel()
			{
				Name = riskMatrixCategory.Name,
				Abbreviation = riskMatrixCategory.Abbreviation,
			};
		}
		// Bound to the model current at this point, so validation does not follow a model assigned
		// to RiskMatrixCategory later.
		EditContext = new EditContext(RiskMatrixCategory);
		IsLoading = false;
	}

	public async Task SaveAsync()
	{
		if (EditContext.Validate())
		{
			if (categoryId.HasValue)
			{
				await riskMatrixCategoryUiService.UpdateRiskMatrixCategory(categoryId.Value, RiskMatrixCategory);
			}
			else
			{
				await riskMatrixCategoryUiService.CreateRiskMatrixCategory(RiskMatrixCategory);
			}
			// Reached once the save call returns, also after a failed save, which the service has
			// shown as an error; an invalid form keeps the dialog open with messages shown.
			modalDialogReference.Close();
		}
	}
}
