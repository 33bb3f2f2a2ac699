using Comet.Common;
using Comet.Common.Permissions;
using Comet.Shared;

using Microsoft.AspNetCore.Components;


namespace Comet.Application.Assured.Admin.AuditFindingTypes;
[HasPermission(AssuredPermissions.Admin)]
[Layout(typeof(AdminLayout))]
[Route("/assured/admin/auditfindingtype")]
[Route("/admin/auditfindingtype")]

public partial class AuditFindingTypes : ComponentBase
{
    [Inject] AuditFindingTypesViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Pushed updates may arrive off the render thread, so rerendering goes through
        // InvokeAsync.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        // The view model is not disposed by this page, so its subscriptions outlive it.
        await ViewModel.InitAsync();

    }
}
