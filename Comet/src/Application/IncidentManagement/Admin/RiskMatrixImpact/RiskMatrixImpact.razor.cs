/*
 * Admin page, reachable at two routes, that initializes an injected view model and re-renders
 * whenever it raises PropertyChanged; disposing the page disposes that view model.
 */
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Model.RiskMatrixImpact;
using Comet.Shared;
using Comet.Shared.Components.InfoPanel;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using System;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixImpact
{
    [HasPermission(IncidentManagementPermissions.IncidentManagementManagement)]
    [Layout(typeof(AdminLayout))]
    [Route("/incidentmanagement/admin/impact-definition")]
    [Route("/admin/impact-definition")]
    public partial class RiskMatrixImpact : IDisposable
    {
        [Inject] private RiskMatrixImpactViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the component's dispatcher, so changes raised
            // off that context still re-render; subscribing before InitAsync catches changes made
            // during initialization.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync();
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
