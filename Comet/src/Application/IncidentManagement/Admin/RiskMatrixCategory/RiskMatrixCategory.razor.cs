/*
 * Admin page for risk matrix category definitions: on start it makes every property change of the
 * injected view model re-render the page, then has the view model load the categories, and
 * disposing the page disposes the view model.
 */
using Comet.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixCategory;
[HasPermission(Permissions.IncidentManagementPermissions.ConfigurationEdit)]
[Layout(typeof(AdminLayout))]
[Route("/incidentmanagement/admin/category-definition")]
[Route("/admin/category-definition")]

public partial class RiskMatrixCategory : IDisposable
{
    [Inject] private RiskMatrixCategoryViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // InvokeAsync moves StateHasChanged onto the renderer's dispatcher, since change
        // notifications can arrive from a subscription callback.
        ViewModel.PropertyChanged += async (_, _) => await InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync();
    }
    
    public void Dispose()
    {
        ViewModel?.Dispose();
    }
}
