/*
 * Code-behind for the barriers admin page, which is reachable from two routes. It re-renders
 * whenever the injected view model raises PropertyChanged, initialises that view model, exports
 * the grid to Excel and disposes the view model together with the component.
 */
using System;
using Comet.Application.Administration.Interfaces;
using Comet.Common;
using Comet.Common.Constants;
using Comet.Model.Models.Barrier;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using System.Threading.Tasks;

namespace Comet.Application.Administration.Barriers
{
    [HasPermission(Permissions.InvestigatePermissions.IsInvestigateManager)]
    [Route("/investigate/admin/barriers")]
    [Route("/admin/barriers")]
    [Layout(typeof(AdminLayout))]
    public partial class Barriers : ComponentBase, IDisposable
    {
        private SfGrid<BarrierDisplayModel> tableGrid;

        [Inject] private IBarriersViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the component's dispatcher, so change
            // notifications raised from other threads can still trigger a render. The handler is
            // attached before InitAsync so that changes raised during initialisation are shown.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            await ViewModel.InitAsync();
        }

        private async Task ExcelExportAsync()
        {
            ExcelExportProperties property = new ExcelExportProperties();
            // Builds the name from localized resource strings and the shared
            // FormatConstants.FileDateFormat.
            property.FileName =
                $"COMETRootApp_{Resources.InvestigateModule.Admin.Barriers.Barriers.BarriersName}_{Resources.Common.Common.Export}_{DateTime.Now.ToString(FormatConstants.FileDateFormat)}.xlsx";

            await tableGrid.ExportToExcelAsync(property);
        }

        public void Dispose()
        {
            ViewModel.Dispose();
        }
    }
}
