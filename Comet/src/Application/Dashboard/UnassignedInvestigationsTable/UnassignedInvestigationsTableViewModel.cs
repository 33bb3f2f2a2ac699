/*
 * Backs the grid of investigations that no user is assigned to yet. The constructor reads the
 * current user's claims once to set the read-only and admin flags the view binds to. Rows come
 * from the REST service in pages, or as a field list for a request. Assigning a user goes through
 * a modal, and deleting asks the user to confirm first. The Excel export sends only the visible
 * data columns to the grid's export service.
 */
using Comet.Application.Dashboard.Services.Interface;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Permissions;
using Comet.Model.Investigation;
using Comet.Model.Models.Paging;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule.Dashboard;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Services.Interface;
using Comet.Services;
using Comet.Utility;
using System;
using Comet.Common.Constants;
using Syncfusion.Blazor.Grids;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;


namespace Comet.Application.Dashboard.UnassignedInvestigationsTable
{
    public class UnassignedInvestigationsTableViewModel : ViewModelBase, IUnassignedInvestigationsTableViewModel
    {
        private readonly IDashboardModalUiService dashboardModalUiService;
        private readonly IDashboardUiService dashboardUiService;
        private readonly IInvestigationRestService investigationRestService;
        private readonly INavigationUiService navigationUiService;
        private bool isReadOnly;
        private bool isSystemAdmin;
        private List<InvestigationTableRowModel> investigations;

        public UnassignedInvestigationsTableViewModel(IDashboardModalUiService dashboardModalUiService, IDashboardUiService dashboardUiService, 
            IInvestigationRestService investigationRestService, INavigationUiService navigationUiService, ClaimsUtility claimsUtility)
        {
            this.dashboardModalUiService = dashboardModalUiService;
            this.dashboardUiService = dashboardUiService;
            this.investigationRestService = investigationRestService;
            this.navigationUiService = navigationUiService;
            // The table is read-only when the user lacks the InvestigationsAssigned permission.
            // The flag is set only here, so a change in permissions applies only to a newly built
            // instance.
            IsReadOnly = !claimsUtility.HasPermissions(InvestigatePermissions.InvestigationsAssigned);
            // Admin status comes from a separate permission, ManageInvestigationsAssigned, so a
            // user can be read-only and admin at once.
            IsSystemAdmin = claimsUtility.HasPermissions(InvestigatePermissions.ManageInvestigationsAssigned);
        }

        public bool IsReadOnly
        {
            get => isReadOnly;
            set => SetValue(ref isReadOnly, value);
        }
        public bool IsSystemAdmin
        {
            get => isSystemAdmin;
            set => SetValue(ref isSystemAdmin, value);
        }

        public List<InvestigationTableRowModel> Investigations
        {
            get => investigations;
            set => SetValue(ref investigations, value, true);
        }

        /// <summary>
        /// Each read builds a new list with the toolbar items for search, column chooser and Excel
        /// export.
        /// </summary>
        public List<string> ToolbarSettings => new List<string>() { "Search", "ColumnChooser", "ExcelExport" };

        public string GetCaseStep1Url(Guid caseId)
        {
            return navigationUiService.GetCaseStep1Url(caseId);
        }

        /// <summary>
        /// This only opens the modal with the row. Any assignment is made from within that modal.
        /// </summary>
        public async Task AssignUser(InvestigationTableRowModel investigation)
        {
            await dashboardModalUiService.ShowAssignUserModal(investigation);
        }

        public async Task DeleteInvestigation(Guid investigationId)
        {
            // The dashboard service deletes the investigation only on a "yes". Answering "no"
            // leaves it untouched.
            if (await dashboardModalUiService.ConfirmYesNoAsync(Comet.Resources.InvestigateModule.Dashboard.Dashboard.DeleteUnassignedInvestigation, Comet.Resources.InvestigateModule.Dashboard.Dashboard.DeleteUnassignedInvestigationMes))
            {
                await dashboardUiService.DeleteUnassignedInvestigationAsync(investigationId);
            }
        }

        public async Task ExportToExcelAsync(SfGridExcelExportService<InvestigationTableRowModel> exportService, List<GridColumn> columns)
        {
            var exportedColumns = new List<GridColumn>();
            // Columns the user has hidden through the column chooser are left out of the export.
            foreach (var column in columns.Where(c => c.Visible == true))
            {
                exportedColumns.Add(column);
            }
            // The button column titled "Actions" is dropped. If no visible column has that header,
            // FirstOrDefault gives null, Remove returns false and the list is unchanged.
            exportedColumns.Remove(exportedColumns.Where(x => x.HeaderText == "Actions").FirstOrDefault());
            // The file name joins the app prefix, two localized words and the current local time
            // in the shared file date format, for example COMETRootApp_<export name>_<export
            // word>_<date>.xlsx.
            var excelExportProperties = new ExcelExportProperties()
            {
                FileName = $"COMETRootApp_{Comet.Resources.InvestigateModule.Dashboard.Dashboard.UnassignedInvestigationsExport}_{Comet.Resources.Common.Common.Export}_{DateTime.Now.ToString(FormatConstants.FileDateFormat)}.xlsx",
                IncludeTemplateColumn = true,
                IncludeHiddenColumn = true,
                Columns = exportedColumns
            };
            await exportService.ExportToExcelAsync(excelExportProperties);
        }

        public async Task<PagedModel<InvestigationTableRowModel>> GetPagedUnassignedInvestigations(PagedRequestModel request)
        {
            // Paging, sorting and search live in the request and are handled by the REST service.
            return await investigationRestService.GetPagedUnassignedInvestigations(request);
        }
        public async Task<List<InvestigationTableRowModel>> GetFields(FieldRequestModel request)
        {
            return await investigationRestService.GetUnassignedInvestigationFieldListAsync(request);
        }
    }
}
