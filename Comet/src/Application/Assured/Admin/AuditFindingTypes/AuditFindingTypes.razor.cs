/*
 * Admin-only Blazor page, reachable at two routes, that takes its data from an injected view model
 * and rerenders whenever that model raises PropertyChanged. It subscribes before initializing the
 * model, and on teardown it unsubscribes and then disposes the model.
 */
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Shared;

using Microsoft.AspNetCore.Components;
using System.ComponentModel;


namespace Comet.Application.Assured.Admin.AuditFindingTypes;
[HasPermission(AssuredPermissions.Admin)]
[Layout(typeof(AdminLayout))]
[Route("/assured/admin/auditfindingtype")]
[Route("/admin/auditfindingtype")]

public partial class AuditFindingTypes : ComponentBase, IDisposable
{
    [Inject] AuditFindingTypesViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Pushed updates may arrive off the render thread, so rerendering goes through
        // InvokeAsync.
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;

        // The handler is attached first, so changes raised during initialization also trigger a
        // rerender.
        await ViewModel.InitAsync();

    }

    private async void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        await InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        // Detaching the handler first keeps late notifications from reaching this component.
        ViewModel.Dispose();
    }
}
