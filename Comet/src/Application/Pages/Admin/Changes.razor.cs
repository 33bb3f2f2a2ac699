/*
 * Runs an admin page that lists change records in a Syncfusion grid inside a card, with a modal
 * dialog for creating or editing a record and a separate modal for confirming deletes; the whole
 * markup is built by hand through RenderTreeBuilder. All data lives on the injected
 * ChangesViewModel: Changes feeds the grid, and Change is the single record bound to the form,
 * wrapped by editContext for validation. To create, OpenDialog shows the dialog and Submit
 * validates, posts and reloads. To edit, EditChange loads a record and UpdateChange saves it. To
 * delete, DeleteChange loads the record for its name and ConfirmDelete deletes and reloads.
 * Whenever ViewModel.Change is replaced, editContext is rebuilt around the new object so
 * validation keeps targeting the record the form shows.
 */
using Comet.Application.ViewModels;
using Comet.Common;
using Comet.Common.Constants;
using Comet.Model.Change;
using Comet.Shared;
using Comet.Shared.Components.Admin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;
using CommonResources = Comet.Resources.Common;
using InvestigateModuleResources = Comet.Resources.InvestigateModule.Admin.Changes;

namespace Comet.Application.Pages.Admin
{
    [HasPermission(Permissions.InvestigatePermissions.InvestigatePages)]
    [Layout(typeof(AdminLayout))]
    [Route("/investigate/admin/changes")]
    [Route("/admin/changes")]
    public class Changes : ComponentBase
    {
        /// <summary>
        /// Shared state for every flow on the page; the grid, form and delete modal all read from
        /// and write to this one instance.
        /// </summary>
        [Inject]
        private ChangesViewModel ViewModel { get; set; }
        /// <summary>
        /// Bound both ways to the SfDialog: set here to open or close it, and updated by its
        /// VisibleChanged callback.
        /// </summary>
        private bool visible = false;
        /// <summary>
        /// Picks the dialog header text and whether the primary button is Add (calls Submit) or
        /// Save (calls UpdateChange).
        /// </summary>
        private bool isEdit = false;
        private bool showDeleteDialog = false;
        /// <summary>
        /// Copied from the loaded record in DeleteChange so the confirmation modal can show which
        /// item is being deleted.
        /// </summary>
        private string Name;
        /// <summary>
        /// Wraps ViewModel.Change; it is recreated each time that object is replaced, because an
        /// EditContext stays tied to the model it was built with.
        /// </summary>
        private EditContext editContext;

        /// <summary>
        /// Filled by the reference capture in BuildRenderTree once the grid has rendered;
        /// ToolbarClickHandler uses it to run the Excel export.
        /// </summary>
        SfGrid<ChangeModel> tableGrid;

        /// <summary>
        /// Emits three sibling components: the card holding the grid, the delete confirmation modal
        /// and the create/edit dialog. Each sequence number is a fixed literal per source position,
        /// which Blazor's diffing relies on to match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfCard>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<SfGrid<ChangeModel>>(2);
                // ViewModel.Changes is read on every render, so after GetChanges replaces the
                // list, the next render hands the grid the new data.
                cardBuilder.AddComponentParameter(3, "DataSource", ViewModel.Changes);
                cardBuilder.AddComponentParameter(4, "AllowPaging", true);
                cardBuilder.AddComponentParameter(5, "AllowSorting", true);
                cardBuilder.AddComponentParameter(6, "AllowFiltering", true);
                cardBuilder.AddComponentParameter(7, "AllowExcelExport", true);
                cardBuilder.AddComponentParameter(8, "Width", "100%");
                cardBuilder.AddAttribute(9, "ChildContent", (RenderFragment)BuildGridContent);
                cardBuilder.AddComponentReferenceCapture(10, grid => tableGrid = (SfGrid<ChangeModel>)grid);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<DeleteConfirmationModal>(11);
            builder.AddComponentParameter(12, "ItemType", "Change");
            builder.AddComponentParameter(13, "ItemName", Name);
            builder.AddComponentParameter(14, "Visible", showDeleteDialog);
            // The modal reports the user's yes/no choice here; ConfirmDelete hides the modal and
            // acts on the answer.
            builder.AddComponentParameter(15, "ConfirmationChanged", EventCallback.Factory.Create<bool>(this, ConfirmDelete));
            builder.CloseComponent();

            builder.OpenComponent<SfDialog>(16);
            builder.AddComponentParameter(17, "Width", "800");
            builder.AddComponentParameter(18, "IsModal", true);
            builder.AddComponentParameter(19, "Visible", visible);
            // Keeps the visible field in step when the dialog changes its own visibility, so the
            // next render does not reopen it.
            builder.AddComponentParameter(20, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { visible = value; }));
            builder.AddAttribute(21, "ChildContent", (RenderFragment)BuildDialogContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Supplies the grid's child settings: the toolbar template, the toolbar click event, a
        /// page size of 10, an initial sort, and three columns.
        /// </summary>
        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridTemplates>(0);
            // The template's context argument is ignored; the same toolbar markup is rendered
            // every time.
            builder.AddAttribute(1, "ToolbarTemplate", (RenderFragment<object>)(context => BuildToolbar));
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<ChangeModel>>(2);
            // Grid toolbar clicks go to the same handler as the SfToolbar Clicked event in
            // BuildToolbar.
            builder.AddComponentParameter(3, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClickHandler));
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(4);
            builder.AddComponentParameter(5, "PageSize", 10);
            builder.CloseComponent();

            builder.OpenComponent<GridSortSettings>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(sortBuilder =>
            {
                sortBuilder.OpenComponent<GridSortColumns>(8);
                sortBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridSortColumn>(10);
                    // Two sort columns give a multi-level initial order: rows are ascending by
                    // CategoryDescription first, with Name breaking ties.
                    columnsBuilder.AddComponentParameter(11, "Field", "CategoryDescription");
                    columnsBuilder.AddComponentParameter(12, "Direction", Syncfusion.Blazor.Grids.SortDirection.Ascending);
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridSortColumn>(13);
                    columnsBuilder.AddComponentParameter(14, "Field", "Name");
                    columnsBuilder.AddComponentParameter(15, "Direction", Syncfusion.Blazor.Grids.SortDirection.Ascending);
                    columnsBuilder.CloseComponent();
                }));
                sortBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(16);
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<GridColumn>(18);
                columnsBuilder.AddComponentParameter(19, "Field", "CategoryDescription");
                columnsBuilder.AddComponentParameter(20, "HeaderText", InvestigateModuleResources.Changes.Category);
                columnsBuilder.AddComponentParameter(21, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                columnsBuilder.AddComponentParameter(22, "Width", "40%");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(23);
                columnsBuilder.AddComponentParameter(24, "Field", "Name");
                columnsBuilder.AddComponentParameter(25, "HeaderText", CommonResources.Common.Name);
                columnsBuilder.AddComponentParameter(26, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                columnsBuilder.AddComponentParameter(27, "Width", "40%");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(28);
                columnsBuilder.AddComponentParameter(29, "HeaderText", InvestigateModuleResources.Changes.Actions);
                columnsBuilder.AddComponentParameter(30, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                columnsBuilder.AddComponentParameter(31, "Width", "180");
                // The grid passes each row item as object; it is cast to ChangeModel so
                // BuildActions can bind that row's id into its Edit and Delete buttons.
                columnsBuilder.AddAttribute(32, "Template", (RenderFragment<object>)(context => actionsBuilder => BuildActions(actionsBuilder, context as ChangeModel)));
                columnsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders a Create button that opens the dialog and an Export item whose click reaches
        /// ToolbarClickHandler.
        /// </summary>
        private void BuildToolbar(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "comet-table-toolbar");
            builder.OpenComponent<SfToolbar>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(toolbarBuilder =>
            {
                toolbarBuilder.OpenComponent<ToolbarEvents>(4);
                toolbarBuilder.AddComponentParameter(5, "Clicked", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClickHandler));
                toolbarBuilder.CloseComponent();

                toolbarBuilder.OpenComponent<ToolbarItems>(6);
                toolbarBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    itemsBuilder.OpenComponent<SfButton>(8);
                    itemsBuilder.AddComponentParameter(9, "CssClass", "pull-left mr-auto ml-2");
                    // This button has its own OnClick, so creating goes through OpenDialog rather
                    // than the toolbar click handler.
                    itemsBuilder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDialog));
                    itemsBuilder.AddComponentParameter(11, "IsPrimary", true);
                    itemsBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(13, InvestigateModuleResources.Changes.CreateChange)));
                    itemsBuilder.CloseComponent();

                    itemsBuilder.OpenComponent<ToolbarItem>(14);
                    itemsBuilder.AddComponentParameter(15, "SuffixIcon", "e-icons e-open-link");
                    itemsBuilder.AddComponentParameter(16, "Text", CommonResources.Common.Export);
                    itemsBuilder.AddComponentParameter(17, "CssClass", "btn-primary");
                    itemsBuilder.AddComponentParameter(18, "Id", "ExcelExport");
                    itemsBuilder.CloseComponent();
                }));
                toolbarBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// The click lambdas capture the row's change object, so each button acts on the ChangeId
        /// of the row it sits in.
        /// </summary>
        private void BuildActions(RenderTreeBuilder builder, ChangeModel change)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-items-center justify-content-start changes-table-actions");

            builder.OpenComponent<SfButton>(2);
            builder.AddComponentParameter(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditChange(change.ChangeId)));
            builder.AddComponentParameter(4, "CssClass", "e-link task-action-btn");
            builder.AddComponentParameter(5, "IconCss", "far fa-pencil");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(7, CommonResources.Common.Edit)));
            builder.CloseComponent();

            builder.OpenComponent<SfButton>(8);
            builder.AddComponentParameter(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteChange(change.ChangeId)));
            builder.AddComponentParameter(10, "CssClass", "e-link task-action-btn ml-1");
            builder.AddComponentParameter(11, "IconCss", "far fa-trash");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(13, CommonResources.Common.Delete)));
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Builds the header, form body, dialog events and footer buttons. The header and primary
        /// button are chosen from isEdit on each render.
        /// </summary>
        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogTemplates>(0);
            builder.AddAttribute(1, "Header", (RenderFragment)(headerBuilder =>
            {
                if (isEdit)
                {
                    headerBuilder.OpenElement(2, "p");
                    headerBuilder.AddContent(3, InvestigateModuleResources.Changes.EditChanges);
                    headerBuilder.CloseElement();
                }
                else
                {
                    headerBuilder.OpenElement(4, "p");
                    headerBuilder.AddContent(5, InvestigateModuleResources.Changes.AddChanges);
                    headerBuilder.CloseElement();
                }
            }));
            builder.AddAttribute(6, "Content", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<EditForm>(7);
                // The form takes whichever editContext is current at render time, so a rebuilt
                // context reaches the form on the next render.
                contentBuilder.AddComponentParameter(8, "EditContext", editContext);
                contentBuilder.AddAttribute(9, "ChildContent", (RenderFragment<EditContext>)(context => BuildForm));
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<DialogEvents>(10);
            builder.AddComponentParameter(11, "Closed", EventCallback.Factory.Create<CloseEventArgs>(this, DialogClose));
            // beforeOpen runs as the dialog opens and clears its maximum height.
            builder.AddComponentParameter(12, "OnOpen", EventCallback.Factory.Create<BeforeOpenEventArgs>(this, beforeOpen));
            builder.CloseComponent();

            builder.OpenComponent<DialogButtons>(13);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(buttonsBuilder =>
            {
                buttonsBuilder.OpenComponent<DialogButton>(15);
                buttonsBuilder.AddComponentParameter(16, "Content", CommonResources.Common.Close);
                buttonsBuilder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
                buttonsBuilder.CloseComponent();

                if (!isEdit)
                {
                    buttonsBuilder.OpenComponent<DialogButton>(18);
                    buttonsBuilder.AddComponentParameter(19, "IsPrimary", true);
                    buttonsBuilder.AddComponentParameter(20, "Content", CommonResources.Common.Add);
                    buttonsBuilder.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                    buttonsBuilder.CloseComponent();
                }
                else
                {
                    buttonsBuilder.OpenComponent<DialogButton>(22);
                    buttonsBuilder.AddComponentParameter(23, "IsPrimary", true);
                    buttonsBuilder.AddComponentParameter(24, "Content", CommonResources.Common.Save);
                    buttonsBuilder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateChange));
                    buttonsBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// DataAnnotationsValidator validates ViewModel.Change through the surrounding EditContext.
        /// Each input is followed by a ValidationMessage for the same property, and each input's
        /// ValueExpression names that property so the messages can be matched to it.
        /// </summary>
        private void BuildForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenElement(1, "p");
            builder.OpenComponent<Syncfusion.Blazor.DropDowns.SfDropDownList<string, CategoryChangeTypeConstant.CategoryChangeType>>(2);
            builder.AddComponentParameter(3, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Always);
            // The dropdown's bound value is each item's Key field and its shown text is the Value
            // field, set by the field settings below.
            builder.AddComponentParameter(4, "DataSource", CategoryChangeTypeConstant.GetValuesAndDescriptionsToList);
            builder.AddComponentParameter(5, "Placeholder", InvestigateModuleResources.Changes.Category);
            builder.AddComponentParameter(6, "Value", ViewModel.Change.Category);
            // Writes the picked key straight onto ViewModel.Change, the object editContext wraps,
            // so Validate sees the new value.
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { ViewModel.Change.Category = value; }));
            builder.AddComponentParameter(8, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => ViewModel.Change.Category));
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(fieldsBuilder =>
            {
                fieldsBuilder.OpenComponent<Syncfusion.Blazor.DropDowns.DropDownListFieldSettings>(10);
                fieldsBuilder.AddComponentParameter(11, "Value", "Key");
                fieldsBuilder.AddComponentParameter(12, "Text", "Value");
                fieldsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.OpenComponent<ValidationMessage<string>>(13);
            builder.AddComponentParameter(14, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => ViewModel.Change.Category));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(15, "p");
            builder.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(16);
            builder.AddComponentParameter(17, "Placeholder", CommonResources.Common.Name);
            builder.AddComponentParameter(18, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Always);
            builder.AddComponentParameter(19, "Value", ViewModel.Change.Name);
            builder.AddComponentParameter(20, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { ViewModel.Change.Name = value; }));
            builder.AddComponentParameter(21, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => ViewModel.Change.Name));
            builder.CloseComponent();
            builder.OpenComponent<ValidationMessage<string>>(22);
            builder.AddComponentParameter(23, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => ViewModel.Change.Name));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// The EditContext is created before the first await, so it already exists on any render
        /// that happens while the list is loading.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            editContext = new EditContext(ViewModel.Change);
            await ViewModel.GetChanges();
        }

        /// <summary>
        /// Nothing is posted when Validate fails; the validator's messages then show under the
        /// inputs. On success the list is reloaded before the dialog closes, so the new record
        /// appears in the grid.
        /// </summary>
        async Task Submit()
        {
            if (editContext.Validate())
            {
                await ViewModel.PostChange(ViewModel.Change);
                await ViewModel.GetChanges();
                CloseDialog();
            }
        }

        /// <summary>
        /// The args are not inspected, so every click routed here starts an Excel export of the
        /// grid. The file name joins a fixed prefix, two resource strings and the current local
        /// time formatted with FormatConstants.FileDateFormat, then adds .xlsx.
        /// </summary>
        public async Task ToolbarClickHandler(ClickEventArgs args)
        {
            ExcelExportProperties excelProperties = new ExcelExportProperties();
            excelProperties.FileName = $"COMETRootApp_{InvestigateModuleResources.Changes.ChangesName}_{CommonResources.Common.Export}_{DateTime.Now.ToString(FormatConstants.FileDateFormat)}.xlsx";
            await this.tableGrid.ExcelExport(excelProperties);
        }

        /// <summary>
        /// Only flips the flags; the form shows whatever ViewModel.Change holds, which DialogClose
        /// and ConfirmDelete reset to a new empty ChangeUpdateModel.
        /// </summary>
        private void OpenDialog()
        {
            isEdit = false;
            visible = true;
        }

        private void CloseDialog()
        {
            visible = false;
            isEdit = false;
        }

        /// <summary>
        /// Wired to the dialog's Closed event. It swaps in a new empty model and a matching
        /// EditContext, so the next open starts blank and shows none of the previous validation
        /// messages.
        /// </summary>
        private void DialogClose(object args)
        {
            ViewModel.Change = new ChangeUpdateModel();
            editContext = new EditContext(ViewModel.Change);
        }

        /// <summary>
        /// Setting MaxHeight to null removes the height limit the dialog would otherwise apply to
        /// its content.
        /// </summary>
        private void beforeOpen(BeforeOpenEventArgs args)
        {
            args.MaxHeight = null;
        }

        /// <summary>
        /// The click lambda returns void, so its EventCallback re-renders as soon as this method
        /// reaches its first await, before the record arrives. The explicit StateHasChanged after
        /// loading is what shows the dialog in edit mode with the loaded values. editContext is
        /// rebuilt because GetChange leaves a different object in ViewModel.Change.
        /// </summary>
        private async void EditChange(Guid id)
        {
            await ViewModel.GetChange(id);
            visible = true;
            isEdit = true;
            editContext = new EditContext(ViewModel.Change);
            StateHasChanged();
        }

        /// <summary>
        /// Loads the row's record only to get its name for the modal; the delete itself waits for
        /// ConfirmDelete.
        /// </summary>
        private async Task DeleteChange(Guid id)
        {
            await ViewModel.GetChange(id);
            Name = ViewModel.Change.Name;
            showDeleteDialog = true;
            StateHasChanged();
        }

        /// <summary>
        /// The modal is hidden whatever the answer. Only a true answer deletes the record and
        /// reloads the list. In both cases Change and editContext are reset, so the record loaded
        /// for the delete does not show up in the next create dialog.
        /// </summary>
        private async Task ConfirmDelete(bool result)
        {
            showDeleteDialog = false;
            if (result)
            {
                await ViewModel.DeleteChange(ViewModel.ChangeId);
                await ViewModel.GetChanges();
                StateHasChanged();
            }
            ViewModel.Change = new ChangeUpdateModel();
            editContext = new EditContext(ViewModel.Change);
        }

        /// <summary>
        /// Like EditChange, this returns void, so its callback re-renders before the awaited save
        /// and reload finish. The closing StateHasChanged is what shows the refreshed grid and the
        /// closed dialog. If validation fails, the dialog stays open with its messages.
        /// </summary>
        private async void UpdateChange()
        {
            if (editContext.Validate())
            {
                await ViewModel.UpdateChange();
                await ViewModel.GetChanges();
                CloseDialog();
                StateHasChanged();
            }
        }

    }
}
