/*
 * Renders the admin categories page by building the render tree in code: a card that holds a
 * paged, sortable, exportable grid bound to the injected view model's Categories. The toolbar has
 * a create button, an Excel export item and a search box, and each row gets edit and delete
 * buttons that pass that row's category to the view model. OnInitializedAsync first hooks the view
 * model's PropertyChanged to re-render and then initialises it; Dispose disposes the view model.
 * The grid instance is captured into tableGrid, so export and search can act on it once it has
 * rendered.
 */
using System;
using System.Threading.Tasks;
using Comet.Model.Category;
using Comet.Services;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;

namespace Comet.Application.Administration.Categories
{
    [Layout(typeof(AdminLayout))]
    [Route("/admin/categories")]
    public class Categories : ComponentBase, IDisposable
    {
        [Inject]
        private CategoriesViewModel ViewModel { get; set; }
        /// <summary>
        /// Set by the reference capture in BuildRenderTree; it stays null until the grid has
        /// rendered.
        /// </summary>
        public SfGrid<CategoryModel> tableGrid { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfCard>(0);
            // Each nested fragment is its own builder call, so its sequence numbers start again
            // from 0.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<SfGrid<CategoryModel>>(0);
                // Categories is read on each render, so a new list on the view model reaches the
                // grid after the next StateHasChanged.
                cardBuilder.AddComponentParameter(1, "DataSource", ViewModel.Categories);
                cardBuilder.AddComponentParameter(2, "AllowPaging", true);
                cardBuilder.AddComponentParameter(3, "AllowSorting", true);
                cardBuilder.AddComponentParameter(4, "AllowExcelExport", true);
                cardBuilder.AddComponentParameter(5, "AllowResizing", true);
                cardBuilder.AddComponentParameter(6, "Height", "100%");
                cardBuilder.AddAttribute(7, "ChildContent", (RenderFragment)BuildGridContent);
                // The capture runs after the grid component is created; OnToolbarClickAsync and
                // SearchValueChange both rely on this field.
                cardBuilder.AddComponentReferenceCapture(8, grid => tableGrid = (SfGrid<CategoryModel>)grid);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridTemplates>(0);
            // The toolbar ignores the template context and always renders the same toolbar.
            builder.AddAttribute(1, "ToolbarTemplate", (RenderFragment<object>)(context => BuildToolbar));
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<CategoryModel>>(2);
            // OnToolbarClickAsync is registered both here and on the inner SfToolbar's Clicked
            // event; it only acts on the ExcelExport item.
            builder.AddComponentParameter(3, "OnToolbarClick",
                EventCallback.Factory.Create<ClickEventArgs>(this, OnToolbarClickAsync));
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(4);
            builder.AddComponentParameter(5, "PageSize", 10);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildToolbar(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "comet-table-toolbar");
            builder.OpenComponent<SfToolbar>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(toolbarBuilder =>
            {
                toolbarBuilder.OpenComponent<ToolbarEvents>(0);
                toolbarBuilder.AddComponentParameter(1, "Clicked",
                    EventCallback.Factory.Create<ClickEventArgs>(this, OnToolbarClickAsync));
                toolbarBuilder.CloseComponent();

                toolbarBuilder.OpenComponent<ToolbarItems>(2);
                toolbarBuilder.AddAttribute(3, "ChildContent", (RenderFragment)BuildToolbarItems);
                toolbarBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildToolbarItems(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfButton>(0);
            builder.AddComponentParameter(1, "CssClass", "pull-left mr-auto ml-2");
            builder.AddComponentParameter(2, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowCategoriesModal(null)));
            builder.AddComponentParameter(3, "IsPrimary", true);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(buttonBuilder =>
                buttonBuilder.AddMarkupContent(0, "Create Category")));
            builder.CloseComponent();

            builder.OpenComponent<ToolbarItem>(5);
            builder.AddComponentParameter(6, "SuffixIcon", "e-icons e-open-link");
            builder.AddComponentParameter(7, "Text", "Export");
            builder.AddComponentParameter(8, "CssClass", "btn-primary");
            // OnToolbarClickAsync checks this Id to recognise the export click.
            builder.AddComponentParameter(9, "Id", "ExcelExport");
            builder.CloseComponent();

            builder.OpenComponent<ToolbarItem>(10);
            builder.AddComponentParameter(11, "Type", ItemType.Input);
            builder.AddComponentParameter(12, "CssClass", "search");
            builder.AddAttribute(13, "Template", (RenderFragment)(searchBuilder =>
            {
                searchBuilder.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(0);
                // Every committed change in the box starts a grid search with the new text.
                searchBuilder.AddComponentParameter(1, "ValueChange",
                    EventCallback.Factory.Create<Syncfusion.Blazor.Inputs.ChangedEventArgs>(this, SearchValueChange));
                searchBuilder.AddComponentParameter(2, "Placeholder", "Search");
                searchBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddComponentParameter(1, "Field", "Name");
            builder.AddComponentParameter(2, "HeaderText", "Name");
            builder.AddComponentParameter(3, "TextAlign", TextAlign.Right);
            builder.AddComponentParameter(4, "Width", "80%");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(5);
            builder.AddComponentParameter(6, "HeaderText", "Actions");
            builder.AddComponentParameter(7, "TextAlign", TextAlign.Right);
            builder.AddComponentParameter(8, "Width", "180");
            // The grid calls this template once per row, with that row's record as the context.
            builder.AddAttribute(9, "Template", (RenderFragment<object>)(context => actionsBuilder =>
            {
                // The context arrives as object; the as-cast gives null if it is not a
                // CategoryModel, and both button lambdas below capture this row's value.
                var category = context as CategoryModel;
                actionsBuilder.OpenElement(0, "div");
                actionsBuilder.AddAttribute(1, "class", "d-flex align-items-center justify-content-start category-table-actions");

                actionsBuilder.OpenComponent<SfButton>(2);
                actionsBuilder.AddComponentParameter(3, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowCategoriesModal(category)));
                actionsBuilder.AddComponentParameter(4, "CssClass", "e-link task-action-btn");
                actionsBuilder.AddComponentParameter(5, "IconCss", "far fa-pencil");
                actionsBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(editBuilder =>
                    editBuilder.AddMarkupContent(0, "Edit")));
                actionsBuilder.CloseComponent();

                actionsBuilder.OpenComponent<SfButton>(7);
                actionsBuilder.AddComponentParameter(8, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.DeleteCategory(category)));
                actionsBuilder.AddComponentParameter(9, "CssClass", "e-link task-action-btn ml-1");
                actionsBuilder.AddComponentParameter(10, "IconCss", "far fa-trash");
                actionsBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(deleteBuilder =>
                    deleteBuilder.AddMarkupContent(0, "Delete")));
                actionsBuilder.CloseComponent();

                actionsBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the component's dispatcher, so notifications
            // raised from other threads can still re-render the page.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            
            // The handler is attached before InitAsync, so changes made while the view model
            // initialises already trigger a re-render.
            await ViewModel.InitAsync();
        }

        public void Dispose()
        {
            // The null check covers a component disposed before injection set the view model.
            ViewModel?.Dispose();
        }
        private async Task OnToolbarClickAsync(ClickEventArgs args)
        {
            // An id such as "ExcelExport" matches, and so does any id ending in it; every other
            // toolbar click does nothing.
            if (args.Item.Id.EndsWith("ExcelExport"))
            {
                // A new export service is built around the captured grid on each click and passed
                // to the view model, which runs the export.
                await ViewModel.ExportToExcelAsync(new SfGridExcelExportService<CategoryModel>(tableGrid));
            }
        }

        private async Task SearchValueChange(Syncfusion.Blazor.Inputs.ChangedEventArgs args)
        {
            // The box's value is converted to text and used as the grid's search key; the grid
            // filters its own bound rows.
            await tableGrid.SearchAsync(args.Value.ToString());
        }
    }
}
