/*
 * Renders the add/edit category dialog in code through RenderTreeBuilder, and the injected
 * CategoriesModalViewModel holds all of the form state. OnInitialized first hooks the view model's
 * PropertyChanged event to a re-render and then calls Init with the dialog reference and category
 * passed in as parameters. The dialog body shows a spinner until IsInitialized is true. After that
 * it shows an EditForm over the view model's EditContext, with a validated name box and an
 * incident-type multiselect. Cancel closes the dialog directly, while Save hands off to
 * HandleSubmit, which validates and saves before closing.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Model.Category;
using Comet.Shared;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Spinner;

namespace Comet.Application.Administration.Categories;

[Layout(typeof(MainLayout))]
public class CategoriesModal : ComponentBase
{
    [Inject]
    private CategoriesModalViewModel ViewModel { get; set; }
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }
    [Parameter]
    public CategoryModel Category { get; set; }

    protected override void OnInitialized()
    {
        // InvokeAsync moves the re-render onto the renderer's context, because view model
        // properties can change after awaited work. The handler is attached before Init so that
        // the values Init sets also cause a refresh.
        this.ViewModel.PropertyChanged += (object? sender, System.ComponentModel.PropertyChangedEventArgs e) => InvokeAsync(StateHasChanged);

        ViewModel.Init(ModalDialogReference, Category);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers in each builder method are fixed literals that the renderer uses to
        // compare successive renders. They must stay constant for each call site and keep rising
        // in source order when attributes or components are added.
        builder.OpenComponent<SfDialog>(0);
        builder.AddAttribute(1, "Width", "800");
        builder.AddAttribute(2, "IsModal", true);
        builder.AddAttribute(3, "Visible", true);
        builder.AddAttribute(4, "AllowDragging", true);
        builder.AddAttribute(5, "ChildContent", new RenderFragment(BuildDialogContent));
        builder.CloseComponent();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogTemplates>(0);
        // The header text is read from the view model on each render, so it shows "Add Category"
        // or "Edit Category" once Init has run.
        builder.AddAttribute(1, "Header", new RenderFragment(header => header.AddContent(0, ViewModel.HeaderString)));
        builder.AddAttribute(2, "Content", new RenderFragment(BuildBody));
        builder.CloseComponent();

        builder.OpenComponent<DialogButtons>(3);
        builder.AddAttribute(4, "ChildContent", new RenderFragment(BuildDialogButtons));
        builder.CloseComponent();
    }

    private void BuildBody(RenderTreeBuilder builder)
    {
        if (ViewModel.IsInitialized)
        {
            // The EditContext argument is ignored. The method group BuildFormFields converts to
            // the RenderFragment the form expects, and the fields bind to the view model directly.
            RenderFragment<EditContext> formContent = context => BuildFormFields;

            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "EditContext", ViewModel.EditContext);
            builder.AddAttribute(2, "ChildContent", formContent);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<SfSpinner>(3);
            builder.AddAttribute(4, "Size", "60");
            builder.AddAttribute(5, "Visible", true);
            builder.AddAttribute(6, "CssClass", "e-spinner-overlay");
            builder.CloseComponent();
        }
    }

    private void BuildFormFields(RenderTreeBuilder builder)
    {
        // The same expression instances go to ValueExpression and to ValidationMessage.For. Both
        // therefore resolve to the same field identifier, so data-annotation errors on Name appear
        // under the text box.
        Expression<Func<string>> nameExpression = () => ViewModel.CategoryUpdateModel.Name;
        Expression<Func<List<string>>> incidentTypesExpression = () => ViewModel.IncidentTypes;

        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "p");
        builder.OpenComponent<SfTextBox>(2);
        builder.AddAttribute(3, "Placeholder", "Name");
        builder.AddAttribute(4, "FloatLabelType", FloatLabelType.Always);
        builder.AddAttribute(5, "Value", ViewModel.CategoryUpdateModel.Name);
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { ViewModel.CategoryUpdateModel.Name = value; }));
        builder.AddAttribute(7, "ValueExpression", nameExpression);
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(8);
        builder.AddAttribute(9, "For", nameExpression);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(10, "p");
        // Two-way binding is written out by hand: Value reads IncidentTypes, and ValueChanged
        // assigns the newly selected list back to the view model.
        builder.OpenComponent<SfMultiSelect<List<string>, IncidentTypeConstant.IncidentType>>(11);
        builder.AddAttribute(12, "DataSource", IncidentTypeConstant.GetValuesAndDescriptionsToList);
        builder.AddAttribute(13, "Placeholder", "Incident Types - if none are selected, the category will apply to all incident types.");
        builder.AddAttribute(14, "FloatLabelType", FloatLabelType.Always);
        builder.AddAttribute(15, "Width", "100%");
        builder.AddAttribute(16, "Mode", VisualMode.Box);
        builder.AddAttribute(17, "Value", ViewModel.IncidentTypes);
        builder.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<List<string>>(this, (List<string> value) => { ViewModel.IncidentTypes = value; }));
        builder.AddAttribute(19, "ValueExpression", incidentTypesExpression);
        builder.AddAttribute(20, "ChildContent", new RenderFragment(fields =>
        {
            // Each data source item's Key becomes the string stored in IncidentTypes, and its
            // Value is the label shown to the user.
            fields.OpenComponent<MultiSelectFieldSettings>(0);
            fields.AddAttribute(1, "Text", "Value");
            fields.AddAttribute(2, "Value", "Key");
            fields.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildDialogButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogButton>(0);
        builder.AddAttribute(1, "Content", "Cancel");
        // Cancel closes the dialog without touching the view model, so unsaved edits are dropped.
        builder.AddAttribute(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
        builder.CloseComponent();

        builder.OpenComponent<DialogButton>(3);
        builder.AddAttribute(4, "IsPrimary", true);
        builder.AddAttribute(5, "Content", "Save");
        // Save does not close the dialog here. HandleSubmit closes it only after validation passes
        // and the service call completes.
        builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.HandleSubmit));
        builder.CloseComponent();
    }
}
