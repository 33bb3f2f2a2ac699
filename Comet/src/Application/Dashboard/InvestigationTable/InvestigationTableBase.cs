/*
 * Blazor component logic for a Syncfusion grid of investigation rows, driven by the injected view
 * model. It re-renders whenever the view model reports a property change. It turns the view
 * model's FilterChanged events into a status filter on the grid, or, for null, a full reset of
 * filtering, sorting and the search box. Toolbar and search events act directly on the grid
 * through the `table` reference. That reference exists only after rendering, which is why view
 * model initialisation waits for the first render.
 */
using Comet.Application.Dashboard.Services;
using Comet.Model.Investigation;
using Comet.Model.User;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using System;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.Dashboard.InvestigationTable
{
    public class InvestigationTableBase : ComponentBase
    {
        [Inject] protected InvestigationTableViewModel ViewModel { get; set; }

        [Inject] private IJSRuntime jsRuntime{ get; set; }

        [Parameter] public bool ArchivedTable { get; set; }

        [Parameter] public bool DeletedTable { get; set; }

        protected readonly string GridId = "InvestigationTableGrid";

        /// <summary>
        /// Grid reference used by the toolbar, search and filter handlers; it is null until the
        /// component has rendered.
        /// </summary>
        public SfGrid<InvestigationTableRowModel> table;

        public bool IsReadOnly => ViewModel.IsReadOnly;

        public bool IsLoading => ViewModel.IsLoading;

        /// <summary>
        /// Disposing the view model ends the filter and loading subscriptions it added in Init.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            ViewModel.Dispose();
        }

        protected override void OnInitialized()
        {
            // InvokeAsync puts the re-render on the component's dispatcher, since property changes
            // can arrive from observable callbacks.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            ViewModel.FilterChanged += async (sender, args) => await InvestigationFilterHandler(args);
        }


        protected override void OnAfterRender(bool firstRender)
        {
            // Subscribing to the filter stream replays the latest filter at once, and the handler
            // needs `table`, which is assigned only after rendering; so Init runs here, once.
            if (firstRender)
                ViewModel.Init(ArchivedTable, DeletedTable);
        }

        public async Task ToolbarClickHandler(ClickEventArgs args)
        {
            // Only the item ids ExcelExport and Columns are handled; any other toolbar click does
            // nothing.
            if (args.Item.Id == "ExcelExport")
            {
                ExcelExportProperties excelProperties = new ExcelExportProperties();
                var fileName = ViewModel.GetFileName();
                excelProperties.FileName = fileName;
                excelProperties.IncludeTemplateColumn = true;
                excelProperties.IncludeHiddenColumn = true;
                excelProperties.IncludeCommandColumn = true;
                // The export column list is limited to the grid columns visible at the moment of
                // the click.
                excelProperties.Columns = table.Columns.Where(c => c.Visible).ToList();
                await table.ExportToExcelAsync(excelProperties);
            }

            else if (args.Item.Id == "Columns")
            {
                await table.OpenColumnChooserAsync();
            }
        }

        public async Task SearchValueChange(ChangedEventArgs args)
        {
            await table.SearchAsync(args.Value);
        }

        private async Task InvestigationFilterHandler(object incomingFilter)
        {
            // A non-null filter becomes a "contains" match on StatusDescription. Null is the value
            // ClearFilters publishes, and it clears filtering and sorting, then calls the
            // JavaScript function clearSearch with this grid's id.
            if (incomingFilter != null)
            {
                await table.FilterByColumnAsync(nameof(InvestigationTableRowModel.StatusDescription),
                    "contains",
                    incomingFilter);
            }
            else
            {
                await table.ClearFilteringAsync();
                await table.ClearSortingAsync();
                await jsRuntime.InvokeVoidAsync("clearSearch", GridId);
            }
        }

        public async Task CreateInvestigation()
        {
            await ViewModel.CreateInvestigation();
        }

        public void ClearFilters()
        {
            ViewModel.ClearFilters();
        }

        public void OnCategoryBadgeToolTipOpen(TooltipEventArgs args, InvestigationTableRowModel investigation)
        {
            // The tooltip opens only when there are two or more categories; a null list, or a
            // Count of 0 or 1, cancels it.
            if (investigation.Categories is not { Count: > 1 })
                args.Cancel = true;
        }
    }
}
