/*
 * Renders the admin page that lists consequences in a paged, sortable, filterable grid, reachable
 * at two routes and marked with HasPermission for the edit-consequences permission. Rows come from
 * ViewModel.Consequences. Toolbar and row buttons forward to view-model methods that open the add,
 * edit and delete modals or handle the column-chooser and Excel-export items. The grid instance is
 * captured during render and handed to the view model through SetPageReferences, which runs on
 * every parameter set and again after the first render, once the capture has assigned it. The view
 * model is disposed with the page.
 */
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;
using Syncfusion.Blazor.Grids;

using Comet.Shared;
using Comet.Model.Consequence;
using Comet.Common;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Navigations;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Cards;
using CommonResources = Comet.Resources.Common.Common;
using ConsequencesResources = Comet.Resources.InvestigateModule.Admin.Consequences.Consequences;

namespace Comet.Reliability.Consequences
{
    [Route("/investigate/admin/consequences")]
    [Route("/admin/consequences")]
    [Layout(typeof(AdminLayout))]
    [HasPermission(Permissions.InvestigatePermissions.CanEditConsequences)]
    public partial class Consequences : ComponentBase, IDisposable
    {
        [Inject] ConsequencesViewModel ViewModel { get; set; }
        /// <summary>
        /// Declared as a parameter but also assigned by the reference capture in BuildRenderTree,
        /// so it holds the rendered grid once the first render completes.
        /// </summary>
        [Parameter] public SfGrid<ConsequenceModel> TableGrid { get; set; }
        [Parameter] public ModalDialogReference ModalDialogReference { get; set; }

        /// <summary>
        /// Subscribing before InitAsync means property changes raised while it loads already
        /// re-render the page; InvokeAsync moves StateHasChanged onto the renderer's context.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync();
        }

        /// <summary>
        /// Runs before the first render, when the capture has not yet assigned the grid, so at that
        /// point TableGrid holds only what a parent passed; OnAfterRender covers the captured
        /// instance.
        /// </summary>
        protected override void OnParametersSet()
        {
            ViewModel.SetPageReferences(TableGrid);
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Only the first render needs this: the capture has just assigned TableGrid, and the
            // same grid instance is kept on later renders.
            if (firstRender)
            {
                ViewModel.SetPageReferences(TableGrid);
            }
        }

        public void Dispose()
        {
            // Disposing the injected view model here ties its cleanup to the page's removal from
            // the render tree.
            GC.SuppressFinalize(this);
            ViewModel.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfCard>(0);
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<SfGrid<ConsequenceModel>>(2);
                // The grid pages, sorts and filters this collection itself; with PageSize 10 set
                // in BuildGridContent, a list of 25 consequences shows as 3 pages.
                card.AddComponentParameter(3, "DataSource", ViewModel.Consequences);
                card.AddComponentParameter(4, "AllowPaging", true);
                card.AddComponentParameter(5, "AllowSorting", true);
                card.AddComponentParameter(6, "AllowFiltering", true);
                card.AddComponentParameter(7, "ID", "ConsequenceTableGrid");
                // ShowColumnChooser and AllowExcelExport back the Columns and ExcelExport toolbar
                // items built in BuildToolbar.
                card.AddComponentParameter(8, "ShowColumnChooser", true);
                card.AddComponentParameter(9, "AllowExcelExport", true);
                card.AddComponentParameter(10, "Height", "800");
                card.AddComponentParameter(11, "ChildContent", (RenderFragment)BuildGridContent);
                // Assigns the grid instance after render; OnAfterRender passes it to the view
                // model once the first render has completed.
                card.AddComponentReferenceCapture(12, grid => TableGrid = (SfGrid<ConsequenceModel>)grid);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildGridContent(RenderTreeBuilder grid)
        {
            grid.OpenComponent<GridTemplates>(0);
            // The template ignores its context and always renders the same toolbar in place of the
            // grid's built-in one.
            grid.AddComponentParameter(1, "ToolbarTemplate", (RenderFragment<object>)(context => BuildToolbar));
            grid.CloseComponent();

            grid.OpenComponent<GridEvents<ConsequenceModel>>(2);
            // The custom toolbar in BuildToolbar also routes its Clicked event to this same
            // handler.
            grid.AddComponentParameter(3, "OnToolbarClick", EventCallback.Factory.Create<Syncfusion.Blazor.Navigations.ClickEventArgs>(this, ViewModel.ToolbarClickHandler));
            grid.CloseComponent();

            grid.OpenComponent<GridPageSettings>(4);
            grid.AddComponentParameter(5, "PageSize", 10);
            grid.CloseComponent();

            grid.OpenComponent<GridColumns>(6);
            grid.AddComponentParameter(7, "ChildContent", (RenderFragment)BuildColumns);
            grid.CloseComponent();
        }

        private void BuildToolbar(RenderTreeBuilder toolbar)
        {
            toolbar.OpenElement(0, "div");
            toolbar.AddAttribute(1, "class", "comet-table-toolbar");
            toolbar.OpenComponent<SfToolbar>(2);
            toolbar.AddComponentParameter(3, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<ToolbarEvents>(4);
                content.AddComponentParameter(5, "Clicked", EventCallback.Factory.Create<Syncfusion.Blazor.Navigations.ClickEventArgs>(this, ViewModel.ToolbarClickHandler));
                content.CloseComponent();

                content.OpenComponent<Syncfusion.Blazor.Navigations.ToolbarItems>(6);
                content.AddComponentParameter(7, "ChildContent", (RenderFragment)(items =>
                {
                    // The create button is a plain SfButton with its own OnClick, so it opens the
                    // add modal directly rather than through ToolbarClickHandler.
                    items.OpenComponent<SfButton>(8);
                    items.AddComponentParameter(9, "CssClass", "pull-left mr-sm-auto ml-2");
                    items.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowAddConsequenceModal));
                    items.AddComponentParameter(11, "IsPrimary", true);
                    items.AddComponentParameter(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, ConsequencesResources.CreateConsequence)));
                    items.CloseComponent();

                    items.OpenComponent<Syncfusion.Blazor.Navigations.ToolbarItem>(14);
                    items.AddComponentParameter(15, "SuffixIcon", "e-columnchooser-btn");
                    items.AddComponentParameter(16, "Text", ConsequencesResources.Columns);
                    items.AddComponentParameter(17, "CssClass", "e-cc e-ccdiv e-cc-toolbar btn-primary e-primary mr-2 mx-md-2 my-0");
                    // Each item's Id travels with its click arguments, letting the shared
                    // ToolbarClickHandler tell Columns from ExcelExport.
                    items.AddComponentParameter(18, "Id", "Columns");
                    items.CloseComponent();

                    items.OpenComponent<Syncfusion.Blazor.Navigations.ToolbarItem>(19);
                    items.AddComponentParameter(20, "SuffixIcon", "e-icons e-open-link");
                    items.AddComponentParameter(21, "Text", CommonResources.Export);
                    items.AddComponentParameter(22, "CssClass", "btn-primary");
                    items.AddComponentParameter(23, "Id", "ExcelExport");
                    items.CloseComponent();
                }));
                content.CloseComponent();
            }));
            toolbar.CloseComponent();
            toolbar.CloseElement();
        }

        private void BuildColumns(RenderTreeBuilder columns)
        {
            columns.OpenComponent<GridColumn>(0);
            // Field binds the column to ConsequenceModel's Name property by name, so renaming that
            // property requires changing this string.
            columns.AddComponentParameter(1, "Field", "Name");
            columns.AddComponentParameter(2, "HeaderText", CommonResources.Name);
            columns.AddComponentParameter(3, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            columns.AddComponentParameter(4, "Width", "80%");
            columns.CloseComponent();

            columns.OpenComponent<GridColumn>(5);
            columns.AddComponentParameter(6, "HeaderText", ConsequencesResources.Actions);
            columns.AddComponentParameter(7, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            columns.AddComponentParameter(8, "Width", "200");
            // The template renders once per row, and context is that row's ConsequenceModel. Its
            // ConsequenceId is captured in each button's lambda, so a click acts on the row it
            // belongs to.
            columns.AddComponentParameter(9, "Template", (RenderFragment<object>)(context => actions =>
            {
                var consequence = context as ConsequenceModel;
                actions.OpenElement(10, "div");

                actions.OpenComponent<SfButton>(11);
                actions.AddComponentParameter(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowEditConsequenceModal(consequence.ConsequenceId)));
                actions.AddComponentParameter(13, "CssClass", "e-link task-action-btn");
                actions.AddComponentParameter(14, "IconCss", "far fa-pencil");
                actions.AddComponentParameter(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, CommonResources.Edit)));
                actions.CloseComponent();

                actions.OpenComponent<SfButton>(17);
                actions.AddComponentParameter(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowDeleteConsequenceModal(consequence.ConsequenceId)));
                actions.AddComponentParameter(19, "CssClass", "e-link task-action-btn ml-1");
                actions.AddComponentParameter(20, "IconCss", "far fa-trash");
                actions.AddComponentParameter(21, "ChildContent", (RenderFragment)(text => text.AddContent(22, CommonResources.Delete)));
                actions.CloseComponent();

                actions.CloseElement();
            }));
            columns.CloseComponent();
        }
    }
}
