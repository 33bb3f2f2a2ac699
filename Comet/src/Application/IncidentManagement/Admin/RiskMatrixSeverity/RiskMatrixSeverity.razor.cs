/*
 * Admin page for severity definitions that starts its injected view model, re-renders whenever the
 * view model raises PropertyChanged, and shows a description tooltip only when that description's
 * text overflows its element.
 */
using Comet.Application.IncidentManagement.Admin.RiskMatrixSeverity;
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Model.RiskMatrixSeverity;
using Comet.Shared;
using DragDrop.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.RichTextEditor;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixSeverity
{
    [HasPermission(IncidentManagementPermissions.AdminSettings)]
    [Layout(typeof(AdminLayout))]
    [Route("/incidentmanagement/admin/severity-definition")]
    [Route("/admin/severity-definition")]
    public partial class RiskMatrixSeverity : ComponentBase, IDisposable
    {
        #region Components attributes
        [Inject] private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Keyed by row id; OnTooltipOpen reads it with the indexer, so an id without an entry
        /// throws KeyNotFoundException.
        /// </summary>
        private Dictionary<Guid, ElementReference> descriptionElements = new Dictionary<Guid, ElementReference>();
        #endregion

        [Inject] private RiskMatrixSeverityViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Subscribed before InitAsync so changes raised during initialization also re-render;
            // InvokeAsync runs StateHasChanged on the renderer's context.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            await ViewModel.InitAsync();
        }

        private async Task OnTooltipOpen(TooltipEventArgs args, Guid id)
        {
            var isOverflowing = await JSRuntime.InvokeAsync<bool>("elementIsOverflowing", descriptionElements[id]);
            // Cancelling when text fits keeps tooltips only for truncated descriptions.
            args.Cancel = !isOverflowing;
        }

        public void Dispose()
        {
            // Disposing the page also disposes the injected view model.
            this.ViewModel?.Dispose();
        }
    }
}
