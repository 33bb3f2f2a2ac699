/*
 * Admin page, gated by a permission attribute, that lists tags in a paged, sortable grid inside a
 * card, built by hand with RenderTreeBuilder rather than markup. Row data comes from the injected
 * view model's Tags, and the toolbar and row buttons call back into that view model with a tag id
 * or the tag itself. The grid instance is captured into tableGrid during rendering so the toolbar
 * handler can run an Excel export. Initialisation subscribes to the view model's PropertyChanged
 * so its changes re-render the page, and Dispose disposes the view model.
 */
using System;
using System.Threading.Tasks;
using Comet.Application.ViewModels;
using Comet.Common;
using Comet.Model.Tag;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;

namespace Comet.Application.Pages.Admin
{
    [HasPermission(Permissions.InvestigatePermissions.Admin_ManageTags)]
    [Route("/admin/tags")]
    [Layout(typeof(AdminLayout))]
    public class Tags : ComponentBase, IDisposable
    {
        [Inject]
        private TagsViewModel ViewModel { get; set; }

        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it stays null until the grid
        /// has first been rendered.
        /// </summary>
        private SfGrid<TagModel> tableGrid;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Syncfusion.Blazor.Cards.SfCard>(0);
            // Sequence numbers are fixed literals per call site so Blazor's diff can match frames
            // between renders; they must not be computed or reordered at run time.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<SfGrid<TagModel>>(2);
                card.AddAttribute(3, "DataSource", ViewModel.Tags);
                card.AddAttribute(4, "AllowPaging", true);
                card.AddAttribute(5, "AllowSorting", true);
                card.AddAttribute(6, "AllowExcelExport", true);
                card.AddAttribute(7, "Width", "100%");
                card.AddAttribute(8, "AllowTextWrap", true);
                card.AddAttribute(9, "ChildContent", (RenderFragment)BuildGridContent);
                // The capture hands the live grid instance to this field, which
                // ToolbarClickHandler needs to call ExcelExport.
                card.AddComponentReferenceCapture(10, grid => tableGrid = (SfGrid<TagModel>)grid);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridTemplates>(0);
            // The template ignores its context and renders the same toolbar every time.
            builder.AddAttribute(1, "ToolbarTemplate", (RenderFragment<object>)(context => BuildToolbar));
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<TagModel>>(2);
            // Both this grid event and the toolbar's Clicked event are wired to
            // ToolbarClickHandler, so a click on the Export item starts an export.
            builder.AddAttribute(3, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClickHandler));
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(4);
            // Ten rows per page; for example, 25 tags give three pages, the last holding 5.
            builder.AddAttribute(5, "PageSize", 10);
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
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(toolbar =>
            {
                toolbar.OpenComponent<ToolbarEvents>(4);
                toolbar.AddAttribute(5, "Clicked", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClickHandler));
                toolbar.CloseComponent();

                toolbar.OpenComponent<ToolbarItems>(6);
                toolbar.AddAttribute(7, "ChildContent", (RenderFragment)(items =>
                {
                    items.OpenComponent<Syncfusion.Blazor.Buttons.SfButton>(8);
                    items.AddAttribute(9, "CssClass", "pull-left mr-auto ml-2");
                    items.AddAttribute(10, "IsPrimary", true);
                    // Passes Guid.Empty where a row's Edit button passes that tag's TagId, so
                    // OpenTagModal gets no existing id from this button.
                    items.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.OpenTagModal(Guid.Empty)));
                    items.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, "Create Tag")));
                    items.CloseComponent();

                    items.OpenComponent<ToolbarItem>(14);
                    items.AddAttribute(15, "SuffixIcon", "e-icons e-open-link");
                    items.AddAttribute(16, "Text", "Export");
                    items.AddAttribute(17, "CssClass", "btn-primary");
                    items.AddAttribute(18, "Id", "ExcelExport");
                    items.CloseComponent();
                }));
                toolbar.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", "Name");
            builder.AddAttribute(2, "HeaderText", "Name");
            builder.AddAttribute(3, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.AddAttribute(4, "Width", "80%");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(5);
            builder.AddAttribute(6, "HeaderText", "Actions");
            builder.AddAttribute(7, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.AddAttribute(8, "Width", "160");
            // The grid supplies each row as object; the as-cast turns it back into the TagModel
            // that the row's buttons act on.
            builder.AddAttribute(9, "Template", (RenderFragment<object>)(context => BuildTagActions(context as TagModel)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds one fragment per row, and its lambdas capture that row's tag, so each Edit or
        /// Delete button acts on its own row.
        /// </summary>
        private RenderFragment BuildTagActions(TagModel tag) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-items-center justify-content-start tag-table-actions");

            builder.OpenComponent<Syncfusion.Blazor.Buttons.SfButton>(2);
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.OpenTagModal(tag.TagId)));
            builder.AddAttribute(4, "CssClass", "e-link task-action-btn");
            builder.AddAttribute(5, "IconCss", "far fa-pencil");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(7, "Edit")));
            builder.CloseComponent();

            builder.OpenComponent<Syncfusion.Blazor.Buttons.SfButton>(8);
            // Delete hands the whole TagModel to ShowDeleteModal, while Edit passes only its id.
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowDeleteModal(tag)));
            builder.AddAttribute(10, "CssClass", "e-link task-action-btn ml-1");
            builder.AddAttribute(11, "IconCss", "far fa-trash");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, "Delete")));
            builder.CloseComponent();

            builder.CloseElement();
        };

        public async Task ToolbarClickHandler(ClickEventArgs args)
        {
            var ExcelExportProperties = new ExcelExportProperties()
            {
                FileName = "COMETRootApp_Tags_Export_" + DateTime.Now.ToString("ddMMyy") + ".xlsx"
            };
            await tableGrid.ExcelExport(ExcelExportProperties);
        }


        protected override async Task OnInitializedAsync()
        {
            // Subscribing before InitAsync means property changes raised while the data loads
            // already trigger re-renders.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            await ViewModel.InitAsync();
        }

        private async void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // InvokeAsync runs StateHasChanged on the renderer's dispatcher, because the event can
            // be raised from another thread or after an await; async void is needed to match the
            // event handler signature.
            await InvokeAsync(StateHasChanged);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            // Disposes the injected view model here, so its lifetime ends with this page.
            ViewModel.Dispose();
        }

    }
}
