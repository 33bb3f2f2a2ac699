// Stands in for the Syncfusion Blazor Grids ExcelExportProperties (file name and columns of an export).
namespace Syncfusion.Blazor.Grids
{
    public class ExcelExportProperties
    {
        public string FileName { get; set; }

        /// <summary>Columns to export; null exports the grid's columns.</summary>
        public List<GridColumn> Columns { get; set; }

        /// <summary>Export columns that have a Template (their Field value is written).</summary>
        public bool IncludeTemplateColumn { get; set; }

        /// <summary>Export columns that are not Visible.</summary>
        public bool IncludeHiddenColumn { get; set; }

        /// <summary>Export command columns (they have no value, so an empty cell is written).</summary>
        public bool IncludeCommandColumn { get; set; }
    }
}
