/*
 * Routed admin page for audit functions that re-renders whenever its injected view model raises
 * PropertyChanged, then starts the view model's loading; disposing the page disposes the view
 * model.
 */
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Shared;

using Microsoft.AspNetCore.Components;


namespace Comet.Application.Assured.Admin.AuditFunctions;

[HasPermission(AssuredPermissions.Admin)]
[Layout(typeof(AdminLayout))]
[Route("/assured/admin/auditfunctions")]
[Route("/admin/auditfunctions")]
public partial class AuditFunctions : ComponentBase, IDisposable
{
    [Inject] AuditFunctionsViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            // InvokeAsync runs the re-render on the renderer's context.
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync();
    }


    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }
}
