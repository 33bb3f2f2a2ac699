/*
 * Declares the view model behind the unassigned-investigations grid. It covers row data, read-only
 * and admin flags, toolbar settings, assign and delete actions, Excel export through Syncfusion,
 * and caller-driven paging and field look-ups.
 */
using System;
using System.Collections.Generic;
using Comet.Constants;
using Comet.Model.Investigation;
using Comet.Model.Models.Paging;
using Comet.Services;
using Syncfusion.Blazor.Grids;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Comet.Application.Dashboard.UnassignedInvestigationsTable
{
    public interface IUnassignedInvestigationsTableViewModel
    {
        /// <summary>
        /// Declared directly instead of by inheriting INotifyPropertyChanged, so code that tests
        /// for that interface will not find it here.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;

        bool IsReadOnly { get; set; }
        bool IsSystemAdmin { get; set; }
        List<InvestigationTableRowModel> Investigations { get; set; }
        List<string> ToolbarSettings { get; }

        Task AssignUser(InvestigationTableRowModel investigation);

        Task DeleteInvestigation(Guid investigationId);

        string GetCaseStep1Url(Guid caseId);

        /// <summary>
        /// Both the Syncfusion export service and the column list come from the caller, so the
        /// export follows whatever columns the grid passes in.
        /// </summary>
        Task ExportToExcelAsync(SfGridExcelExportService<InvestigationTableRowModel> exportService,
            List<GridColumn> columns);

        /// <summary>
        /// The caller's PagedRequestModel drives each page, and one PagedModel of rows comes back
        /// per call.
        /// </summary>
        Task<PagedModel<InvestigationTableRowModel>> GetPagedUnassignedInvestigations(PagedRequestModel request);

        Task<List<InvestigationTableRowModel>> GetFields(FieldRequestModel request);
    }
}
