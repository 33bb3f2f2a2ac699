/*
 * Routable audit actions page that renders only a static heading; it injects AuditActionsViewModel
 * and re-renders whenever the view model raises PropertyChanged.
 */
namespace Comet.Application.Assured.AuditActions;

using Comet.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

[HasAssuredPermissions]
[Layout(typeof(AuditLayout))]
[Route("/assured/audit-actions/{AuditId:guid}")]
public class AuditActions : ComponentBase
{
    [Parameter]
    public Guid AuditId { get; set; }

    [Inject]
    private AuditActionsViewModel ViewModel { get; set; } = null!;

    protected override void OnInitialized()
    {
        // InvokeAsync runs StateHasChanged on the renderer's context, since the event may be
        // raised from another thread.
        ViewModel.PropertyChanged += (sender, e) => this.InvokeAsync(this.StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>AuditActions</h3>");
    }
}
