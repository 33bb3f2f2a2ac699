/*
 * Blazor page that hands its parameter values to an injected view model once at initialization,
 * rerenders whenever the view model raises PropertyChanged, and disposes the view model along with
 * itself.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.AuditFindings.Sections;

[Layout(typeof(MainLayout))]
public partial class AuditSections : ComponentBase, IDisposable
{
    [Parameter]
    public bool FiltersEnabled { get; set; }

    [Parameter]
    public bool CompleteEnabled { get; set; }

    [Parameter]
    public bool ReviewEnabled { get; set; }

    [Parameter]
    public bool FooterShown { get; set; }

    [Parameter]
    public Guid? SectionId { get; set; }

    [Parameter]
    public Guid? FindingId { get; set; }

    [Parameter]
    public bool? ShowActions { get; set; }

    [Inject]
    private AuditSectionsViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        // Subscribing before Init lets changes raised during Init trigger a rerender, and
        // InvokeAsync queues StateHasChanged on the renderer's synchronization context.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        // Parameters are read only here, so later parameter updates do not reach the view model.
        ViewModel.Init(FiltersEnabled, CompleteEnabled, SectionId, FindingId, ShowActions, ReviewEnabled);
    }

    public void Dispose() {
        ViewModel.Dispose();
    }
}
