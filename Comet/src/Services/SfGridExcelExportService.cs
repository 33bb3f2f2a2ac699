/*
 * Adapts a Syncfusion SfGrid of any row type to IExcelExportService by passing the export
 * properties straight to the grid's own Excel export.
 */
using Comet.Services.Interface;
using Syncfusion.Blazor.Grids;

namespace Comet.Services
{
    public class SfGridExcelExportService<T> : IExcelExportService
    {
        private readonly SfGrid<T> tableGrid;

        public SfGridExcelExportService(SfGrid<T> tableGrid)
        {
            this.tableGrid = tableGrid;
        }

        public Task ExportToExcelAsync(ExcelExportProperties properties)
        {
            return this.tableGrid.ExportToExcelAsync(properties);
        }
    }
}
