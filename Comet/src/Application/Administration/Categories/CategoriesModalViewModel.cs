/*
 * Holds the form state behind the category dialog and decides whether to create or update a
 * category. Init copies the incoming category into the CategoryUpdateModel that the constructor
 * built the EditContext around, then sets the header and the IsInitialized flag that the dialog
 * renders from. HandleSubmit validates that context, copies the chosen incident types into the
 * model, calls the matching service method and closes the dialog.
 */
using Comet.DialogSystem;
using Comet.Model.Category;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.Administration.Categories;

public class CategoriesModalViewModel : ViewModelBase
{
    private readonly ICategoriesUiService categoriesUiService;
    private ModalDialogReference? dialog;
    private Guid categoryId;
    private CategoryUpdateModel? categoryUpdateModel;
    private EditContext? editContext;
    private bool isEdit;
    private string headerString;
    private string submitButtonContent;
    private bool isInitialized;
    private List<string> incidentTypes;

    public CategoriesModalViewModel(ICategoriesUiService categoriesUiService)
    {
        this.categoriesUiService = categoriesUiService;
        this.CategoryUpdateModel = new CategoryUpdateModel();
        // The EditContext tracks this one model instance. Init and HandleSubmit change its fields
        // rather than replacing it, so validation keeps pointing at the fields being edited.
        this.EditContext = new EditContext(CategoryUpdateModel);
    }

    public string HeaderString
    {
        get => headerString;
        set => SetValue(ref headerString, value);
    }

    public string SubmitButtonContent
    {
        get => submitButtonContent;
        set => SetValue(ref submitButtonContent, value);
    }

    public EditContext EditContext
    {
        get => editContext;
        set => SetValue(ref editContext, value, true, nameof(EditContext));
    }
    public bool IsInitialized
    {
        get => isInitialized;
        set => SetValue(ref isInitialized, value);
    }
    public CategoryUpdateModel? CategoryUpdateModel
    {
        get => categoryUpdateModel;
        set => SetValue(ref categoryUpdateModel, value, true, nameof(CategoryUpdateModel));
    }

    public List<string> IncidentTypes
    {
        get => incidentTypes;
        set => SetValue(ref incidentTypes, value);
    }
    /// <summary>
    /// Setup this component based on the provided modal
    /// </summary>
    public void Init(ModalDialogReference dialog, CategoryModel category)
    {
        this.dialog = dialog;

        categoryId = category.CategoryId;
        CategoryUpdateModel.Name = category.Name;
        IncidentTypes = category.IncidentTypes;

        // An empty Guid marks a new category. A CategoryId of Guid.Empty gives "Add Category" and
        // a create on submit; any other id gives "Edit Category" and an update of that id.
        isEdit = categoryId != Guid.Empty;

        this.HeaderString = isEdit ? "Edit Category" : "Add Category";
        // This is set last so that the form replaces the spinner only after the name and incident
        // types are filled in.
        IsInitialized = true;
    }

    public async Task HandleSubmit()
    {
        if (EditContext.Validate())
        {
            // A null selection is stored as an empty list, which the dialog's placeholder
            // describes to the user as applying to all incident types.
            CategoryUpdateModel.IncidentTypes = IncidentTypes ?? new List<string>();
            if (isEdit)
            {
                await categoriesUiService.UpdateCategoryAsync(categoryId, this.CategoryUpdateModel);
            }
            else
            {
                await categoriesUiService.CreateCategoryAsync(this.CategoryUpdateModel);
            }

            // This is reached only when validation passed and the awaited save returned without
            // throwing. An invalid form leaves the dialog open with its messages shown.
            dialog.Close();
        }
    }
}
