using Syncfusion.Blazor.Grids;
using System.Threading.Tasks;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Excel Export Service Interface
    /// </summary>
    public interface IExcelExportService
    {
        /// <summary>
        /// Export To Excel
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        Task ExportToExcelAsync(ExcelExportProperties properties);
    }
}
