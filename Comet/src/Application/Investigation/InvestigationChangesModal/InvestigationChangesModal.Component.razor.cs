/*
 * Shows a modal dialog for an investigation's changes, built in C# with RenderTreeBuilder rather
 * than markup. It has an add form above a paged, sortable grid of existing changes that can be
 * edited inline or deleted. All state lives in the injected view model: the form binds to
 * ViewModel.Change, the grid reads ViewModel.InvestigationChanges, inline edits go through the
 * InlineEdit* properties, and IsEdit turns every editing control on or off. OnInitializedAsync
 * hooks the view model's PropertyChanged to re-render and then loads data for InvestigationId.
 * Grid button clicks are routed through CommandClickHandler to view model methods, and Dispose
 * disposes the view model.
 */
using System.Linq.Expressions;
using Comet.DialogSystem;
using Comet.Common.Constants;
using Comet.Helpers;
using Comet.Model.Change;
using Comet.Model.InvestigationChange;
using Comet.Resources;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.IdentityModel.Tokens;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SidGridResources = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;
using CommonResources = Comet.Resources.Common.Common;

namespace Comet.Application.Investigation.InvestigationChangesModal;
/// <summary>
/// Implements IDisposable so the component's disposal also disposes the injected view model.
/// </summary>
[Layout(typeof(MainLayout))]
public class InvestigationChangesModal : ComponentBase, IDisposable
{
    /// <summary>
    ///     Inject: view model of the changes modal
    /// </summary>
    [Inject]
    private InvestigationChangesModalViewModel ViewModel { get; set; }

    /// <summary>
    /// The reference to a ModalDialog.
    /// </summary>
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    /// <summary>
    /// Investigation id
    /// </summary>
    [Parameter]
    public Guid InvestigationId { get; set; }

    /// <summary>
    ///     Builds the dialog with the add form and the changes grid.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The dialog is always visible and modal, and both the close icon and Escape are turned
        // off, so the only way out is the close button from RenderDialogButtons, which calls
        // ModalDialogReference.Close.
        builder.OpenComponent<SfDialog>(0);
        builder.AddAttribute(1, "IsModal", true);
        builder.AddAttribute(2, "Visible", true);
        builder.AddAttribute(3, "Width", "1200px");
        builder.AddAttribute(4, "MinHeight", "600px");
        builder.AddAttribute(5, "AllowPrerender", false);
        builder.AddAttribute(6, "ShowCloseIcon", false);
        builder.AddAttribute(7, "CloseOnEscape", false);
        builder.AddAttribute(8, "AllowDragging", true);
        // Each RenderFragment lambda writes to its own builder frame, so sequence numbers start
        // again at 0 inside it and may repeat numbers used by the outer builder.
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(dialog =>
        {
            dialog.OpenComponent<DialogTemplates>(0);
            dialog.AddAttribute(1, "Header", (RenderFragment)(header => header.AddContent(0, SidGridResources.ChangeEvaluation)));
            dialog.AddAttribute(2, "Content", (RenderFragment)RenderDialogContent);
            dialog.CloseComponent();

            dialog.OpenComponent<DialogButtons>(3);
            dialog.AddAttribute(4, "ChildContent", (RenderFragment)RenderDialogButtons);
            dialog.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    ///     Renders the add form and the list of all changes.
    /// </summary>
    private void RenderDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "mb-5");
        builder.OpenElement(2, "h6");
        builder.AddContent(3, SidGridResources.AddChange);
        builder.CloseElement();

        builder.OpenComponent<EditForm>(4);
        // The form's model is the view model's Change object. OnValidSubmit calls CreateChange
        // only after validation of that model succeeds.
        builder.AddAttribute(5, "Model", ViewModel.Change);
        builder.AddAttribute(6, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, ViewModel.CreateChange));
        // The EditContext argument is unused; the lambda returns the RenderAddChangeForm method as
        // the form body.
        builder.AddAttribute(7, "ChildContent", (RenderFragment<EditContext>)(context => RenderAddChangeForm));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(8, "section");
        builder.OpenElement(9, "h6");
        builder.AddContent(10, SidGridResources.AllChanges);
        builder.CloseElement();

        builder.OpenComponent<SfGrid<InvestigationChangeModel>>(11);
        builder.AddAttribute(12, "DataSource", ViewModel.InvestigationChanges);
        builder.AddAttribute(13, "AllowPaging", true);
        builder.AddAttribute(14, "AllowSorting", true);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)RenderGridContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    ///     Renders the fields of the add form.
    /// </summary>
    private void RenderAddChangeForm(RenderTreeBuilder builder)
    {
        // Enables data-annotation validation on ViewModel.Change, which drives both OnValidSubmit
        // and the ValidationMessage components rendered after each field.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "p");
        builder.OpenComponent<SfDropDownList<string, CategoryChangeTypeConstant.CategoryChangeType>>(2);
        builder.AddAttribute(3, "FloatLabelType", FloatLabelType.Always);
        // The list holds key/description pairs. The field settings below map Key to the stored
        // value and Value to the shown text, so Change.Category holds the key, not the
        // description.
        builder.AddAttribute(4, "DataSource", CategoryChangeTypeConstant.GetValuesAndDescriptionsToList);
        builder.AddAttribute(5, "Placeholder", SidGridResources.CategoryReq);
        // Like every other input in the form, it is editable only while the view model reports
        // IsEdit.
        builder.AddAttribute(6, "Enabled", ViewModel.IsEdit);
        builder.AddAttribute(7, "Value", ViewModel.Change.Category);
        // Value, ValueChanged and ValueExpression together are the hand-written form of
        // bind-Value. ValueExpression tells the EditContext which model property this input
        // belongs to, so its validation messages reach the right field.
        builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { ViewModel.Change.Category = value; }));
        builder.AddAttribute(9, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Change.Category));
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(fields =>
        {
            fields.OpenComponent<DropDownListFieldSettings>(0);
            fields.AddAttribute(1, "Value", "Key");
            fields.AddAttribute(2, "Text", "Value");
            fields.CloseComponent();
        }));
        builder.CloseComponent();
        RenderValidationMessage(builder, 11, () => ViewModel.Change.Category);
        builder.CloseElement();

        builder.OpenElement(12, "p");
        builder.OpenComponent<SfDropDownList<string, ChangeModel>>(13);
        builder.AddAttribute(14, "FloatLabelType", FloatLabelType.Always);
        // Options come from FilteredChanges, not a fixed list, and the field is enabled only after
        // a category is chosen. Name serves as both value and text, so Change.Change stores the
        // change's name.
        builder.AddAttribute(15, "DataSource", (IEnumerable<ChangeModel>)ViewModel.FilteredChanges);
        builder.AddAttribute(16, "Placeholder", SidGridResources.ChangeReq);
        builder.AddAttribute(17, "Enabled", ViewModel.CategorySelected && ViewModel.IsEdit);
        builder.AddAttribute(18, "Value", ViewModel.Change.Change);
        builder.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { ViewModel.Change.Change = value; }));
        builder.AddAttribute(20, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Change.Change));
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(fields =>
        {
            fields.OpenComponent<DropDownListFieldSettings>(0);
            fields.AddAttribute(1, "Value", "Name");
            fields.AddAttribute(2, "Text", "Name");
            fields.CloseComponent();
        }));
        builder.CloseComponent();
        RenderValidationMessage(builder, 22, () => ViewModel.Change.Change);
        builder.CloseElement();

        builder.OpenElement(23, "p");
        builder.OpenComponent<SfTextBox>(24);
        builder.AddAttribute(25, "Enabled", ViewModel.IsEdit);
        builder.AddAttribute(26, "Placeholder", SidGridResources.DescriptionReq);
        builder.AddAttribute(27, "FloatLabelType", FloatLabelType.Always);
        builder.AddAttribute(28, "Value", ViewModel.Change.Description);
        builder.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { ViewModel.Change.Description = value; }));
        builder.AddAttribute(30, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Change.Description));
        builder.CloseComponent();
        RenderValidationMessage(builder, 31, () => ViewModel.Change.Description);
        builder.CloseElement();

        builder.OpenComponent<SfButton>(32);
        // Disabled together with the fields when IsEdit is false, so nothing can be submitted in
        // read-only mode.
        builder.AddAttribute(33, "Disabled", !ViewModel.IsEdit);
        builder.AddAttribute(34, "Content", CommonResources.Save);
        builder.AddAttribute(35, "IsPrimary", true);
        builder.AddAttribute(36, "HtmlAttributes", HtmlAttributes.Submit);
        builder.CloseComponent();
    }

    /// <summary>
    ///     Renders a validation message for the given field.
    /// </summary>
    private static void RenderValidationMessage(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field)
    {
        // Uses two sequence numbers, sequence and sequence + 1. For binds the message to the same
        // property expression given to the input's ValueExpression.
        builder.OpenComponent<ValidationMessage<string>>(sequence);
        builder.AddAttribute(sequence + 1, "For", field);
        builder.CloseComponent();
    }

    /// <summary>
    ///     Renders settings, events and columns of the changes grid.
    /// </summary>
    private void RenderGridContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridPageSettings>(0);
        // Shows ten changes per page.
        builder.AddAttribute(1, "PageSize", 10);
        builder.CloseComponent();

        builder.OpenComponent<GridEditSettings>(2);
        // The grid's own edit and delete permissions follow IsEdit, matching the disabled command
        // buttons.
        builder.AddAttribute(3, "AllowDeleting", ViewModel.IsEdit);
        builder.AddAttribute(4, "AllowEditing", ViewModel.IsEdit);
        builder.CloseComponent();

        builder.OpenComponent<GridEvents<InvestigationChangeModel>>(5);
        // Every command column button ends up in CommandClickHandler, which tells the buttons
        // apart by their CommandButtonType.
        builder.AddAttribute(6, "CommandClicked", EventCallback.Factory.Create<CommandClickEventArgs<InvestigationChangeModel>>(this, CommandClickHandler));
        builder.CloseComponent();

        builder.OpenComponent<GridColumns>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)RenderGridColumns);
        builder.CloseComponent();
    }

    /// <summary>
    ///     Renders the columns of the changes grid.
    /// </summary>
    private void RenderGridColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridColumn>(0);
        builder.AddAttribute(1, "Field", "Category");
        builder.AddAttribute(2, "HeaderText", SidGridResources.Category);
        builder.AddAttribute(3, "Width", "120");
        // In view mode the cell shows the category's description rather than its stored key,
        // wrapped in a tooltip. The context object is the row's InvestigationChangeModel.
        builder.AddAttribute(4, "Template", (RenderFragment<object>)(context => cell =>
        {
            var change = context as InvestigationChangeModel;
            RenderTooltipCell(cell, change.CategoryDescription);
        }));
        builder.AddAttribute(5, "EditTemplate", (RenderFragment<object>)(context => cell =>
        {
            // Inline editing uses a plain HTML select bound to ViewModel.InlineEditCategory
            // instead of to the row. CreateBinder plus SetUpdatesAttributeName("value") is what
            // bind generates, keeping the DOM value and the property in sync on change.
            cell.OpenElement(0, "select");
            cell.AddAttribute(1, "value", BindConverter.FormatValue(ViewModel.InlineEditCategory));
            cell.AddAttribute(2, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { ViewModel.InlineEditCategory = value; }, ViewModel.InlineEditCategory));
            cell.SetUpdatesAttributeName("value");
            foreach (var category in CategoryChangeTypeConstant.GetValuesAndDescriptionsToList)
            {
                // Reusing the same sequence numbers on each loop pass is the usual pattern for
                // loops in Blazor render code.
                cell.OpenElement(3, "option");
                cell.AddAttribute(4, "value", category.Key);
                cell.AddContent(5, category.Value);
                cell.CloseElement();
            }
            cell.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(6);
        builder.AddAttribute(7, "Field", "Change");
        builder.AddAttribute(8, "HeaderText", SidGridResources.Change);
        builder.AddAttribute(9, "Template", (RenderFragment<object>)(context => cell =>
        {
            var change = context as InvestigationChangeModel;
            RenderTooltipCell(cell, change.Change);
        }));
        builder.AddAttribute(10, "EditTemplate", (RenderFragment<object>)(context => cell =>
        {
            cell.OpenElement(0, "select");
            cell.AddAttribute(1, "value", BindConverter.FormatValue(ViewModel.InlineEditChange));
            cell.AddAttribute(2, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { ViewModel.InlineEditChange = value; }, ViewModel.InlineEditChange));
            cell.SetUpdatesAttributeName("value");
            // The choices come from FilteredEditChanges, kept separate from the add form's
            // FilteredChanges. Each option uses Name as both value and label, as the add form
            // does.
            foreach (ChangeModel option in ViewModel.FilteredEditChanges)
            {
                cell.OpenElement(3, "option");
                cell.AddAttribute(4, "value", option.Name);
                cell.AddContent(5, option.Name);
                cell.CloseElement();
            }
            cell.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(11);
        builder.AddAttribute(12, "Field", "Description");
        builder.AddAttribute(13, "HeaderText", SidGridResources.Description);
        builder.AddAttribute(14, "Width", "260");
        builder.AddAttribute(15, "Template", (RenderFragment<object>)(context => cell =>
        {
            var change = context as InvestigationChangeModel;
            RenderTooltipCell(cell, change.Description);
        }));
        builder.AddAttribute(16, "EditTemplate", (RenderFragment<object>)(context => cell =>
        {
            // A plain text input bound to ViewModel.InlineEditDescription through the same binder
            // pattern as the selects.
            cell.OpenElement(0, "input");
            cell.AddAttribute(1, "value", BindConverter.FormatValue(ViewModel.InlineEditDescription));
            cell.AddAttribute(2, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { ViewModel.InlineEditDescription = value; }, ViewModel.InlineEditDescription));
            cell.SetUpdatesAttributeName("value");
            cell.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(17);
        builder.AddAttribute(18, "HeaderText", SidGridResources.Assigned);
        builder.AddAttribute(19, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Justify);
        // This column has no Field and uses the same badge in view and edit templates, so
        // assignment status is shown but never edited inline.
        builder.AddAttribute(20, "Template", (RenderFragment<object>)(context => cell =>
            RenderAssignmentBadge(cell, context as InvestigationChangeModel)));
        builder.AddAttribute(21, "EditTemplate", (RenderFragment<object>)(context => cell =>
            RenderAssignmentBadge(cell, context as InvestigationChangeModel)));
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(22);
        builder.AddAttribute(23, "Field", "CreatedBy");
        builder.AddAttribute(24, "HeaderText", SidGridResources.Created_By);
        builder.AddAttribute(25, "Width", "140");
        // CreatedBy has only an edit template, which renders a plain span, so the value stays
        // read-only during inline edit.
        builder.AddAttribute(26, "EditTemplate", (RenderFragment<object>)(context => cell =>
        {
            cell.OpenElement(0, "span");
            cell.AddContent(1, (context as InvestigationChangeModel).CreatedBy);
            cell.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(27);
        builder.AddAttribute(28, "Width", "100");
        builder.AddAttribute(29, "ChildContent", (RenderFragment)(column =>
        {
            column.OpenComponent<GridCommandColumns>(0);
            column.AddAttribute(1, "ChildContent", (RenderFragment)(commands =>
            {
                // Each button takes three sequence numbers, hence the steps of 3. Delete uses
                // CommandButtonType.None, and CommandClickHandler treats None as delete. Edit and
                // delete follow IsEdit, while Save and Cancel are always enabled.
                RenderCommandButton(commands, 0, CommandButtonType.Edit, new CommandButtonOptions { IconCss = " far fa-pencil", CssClass = "e-link change-action-btn", Disabled = !ViewModel.IsEdit });
                RenderCommandButton(commands, 3, CommandButtonType.None, new CommandButtonOptions { IconCss = " far fa-trash", CssClass = "e-link change-action-btn", Disabled = !ViewModel.IsEdit });
                RenderCommandButton(commands, 6, CommandButtonType.Save, new CommandButtonOptions { IconCss = " far fa-check", CssClass = "e-link change-action-btn" });
                RenderCommandButton(commands, 9, CommandButtonType.Cancel, new CommandButtonOptions { IconCss = " far fa-times", CssClass = "e-link change-action-btn" });
            }));
            column.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    ///     Renders a cell text with a tooltip showing the whole text.
    /// </summary>
    private static void RenderTooltipCell(RenderTreeBuilder builder, string text)
    {
        // The tooltip shows the full text while the overflow-container span holds the visible cell
        // text.
        builder.OpenComponent<SfTooltip>(0);
        builder.AddAttribute(1, "Content", text);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(tooltip =>
        {
            tooltip.OpenElement(0, "div");
            tooltip.AddAttribute(1, "class", "overflow-container");
            tooltip.OpenElement(2, "span");
            tooltip.AddContent(3, text);
            tooltip.CloseElement();
            tooltip.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    ///     Renders the badge telling whether the change has assignments.
    /// </summary>
    private static void RenderAssignmentBadge(RenderTreeBuilder builder, InvestigationChangeModel change)
    {
        // The two branches use different sequence numbers (0–2 and 3–5), so the diff treats the
        // assigned and unassigned badges as different elements.
        if (change.HasAssignments)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "badge ass");
            builder.AddContent(2, SidGridResources.Assigned);
            builder.CloseElement();
            return;
        }

        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "badge unass");
        builder.AddContent(5, SidGridResources.Unassigned);
        builder.CloseElement();
    }

    /// <summary>
    ///     Renders one command button of the grid.
    /// </summary>
    private static void RenderCommandButton(RenderTreeBuilder builder, int sequence, CommandButtonType type, CommandButtonOptions options)
    {
        // Uses sequence, sequence + 1 and sequence + 2, which is why callers pass 0, 3, 6 and 9.
        builder.OpenComponent<GridCommandColumn>(sequence);
        builder.AddAttribute(sequence + 1, "Type", type);
        builder.AddAttribute(sequence + 2, "ButtonOption", options);
        builder.CloseComponent();
    }

    /// <summary>
    ///     Renders the close button of the dialog.
    /// </summary>
    private void RenderDialogButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogButton>(0);
        // The Close method of the dialog reference is passed as the mouse click callback.
        builder.AddAttribute(1, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ModalDialogReference.Close));
        builder.AddAttribute(2, "IsPrimary", true);
        builder.AddAttribute(3, "Content", CommonResources.Close);
        builder.CloseComponent();
    }

    /// <summary>
    ///     Initialize component
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Subscribing before InitAsync means property changes raised while loading also trigger a
        // render. InvokeAsync moves StateHasChanged onto the renderer's context, because the event
        // may be raised from another thread.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(() => StateHasChanged());
        };

        // Blazor sets component parameters before OnInitializedAsync runs, so InvestigationId
        // already holds the dialog's argument.
        await ViewModel.InitAsync(InvestigationId);
    }
    
    /// <summary>
    /// Handles grid command clicks.
    /// </summary>
    public async Task CommandClickHandler(CommandClickEventArgs<InvestigationChangeModel> args)
    {
       
        // RowData is the InvestigationChangeModel of the row whose button was clicked.
        var data = args.RowData;
        var commandType = args.CommandColumn.Type;

        // Edit and Cancel only change view model state. Delete passes just the row's
        // InvestigationChangeId, while Save passes the whole row. Any other command type is
        // ignored.
        switch (commandType)
        {
            case CommandButtonType.Edit:
                ViewModel.EnableInlineEdit(data);
                break;

            case CommandButtonType.None:
                await ViewModel.DeleteChange(data.InvestigationChangeId);
                break;
            
            case CommandButtonType.Save:
                await ViewModel.SaveInlineEdit(data);
                break;
            case CommandButtonType.Cancel:
                ViewModel.CancelInlineEdit();
                break;
           

            default:
                break;
        }

    }

    /// <summary>
    ///     Dispose objects, especially event handlers.
    /// </summary>
    public void Dispose()
    {
        // ViewModel is null-checked before it is disposed.
        GC.SuppressFinalize(this);
        ViewModel?.Dispose();
    }
}
