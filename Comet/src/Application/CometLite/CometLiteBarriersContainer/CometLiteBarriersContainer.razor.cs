/*
 * Hosts the investigation's barrier list. It hands its view model the investigation id and
 * re-renders whenever the view model raises a property change.
 */
using System;
using System.Threading.Tasks;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.CometLite.CometLiteBarriersContainer;

[Layout(typeof(MainLayout))]
public partial class CometLiteBarriersContainer
{
    [Inject]
    private CometLiteBarriersContainerViewModel ViewModel { get; set; }
    
    [Parameter]
    public Guid InvestigationId { get; set; }
    
    [Parameter]
    public Guid EventId { get; set; }
    
    [Parameter]
    public bool IsEdit { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Property changes can arrive from service streams, so the re-render is marshalled through
        // InvokeAsync onto the renderer's context.
        ViewModel.PropertyChanged += async (sender, e) =>  { await InvokeAsync(StateHasChanged); };
        // Subscribing before InitAsync lets the lists pushed during loading trigger renders.
        await ViewModel.InitAsync(InvestigationId);
        await base.OnInitializedAsync();
    }
}
