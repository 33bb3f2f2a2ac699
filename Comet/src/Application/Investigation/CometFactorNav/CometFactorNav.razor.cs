/*
 * Code-behind for a Blazor navigation component that takes the factor list, selection callback,
 * display flags and current factor as parameters from its parent. On initialization it ties the
 * injected view model's property-change notifications to a re-render, then starts the view model.
 * On disposal it disposes the view model.
 */
using System;
using System.Collections.Generic;
using Comet.Model.InvestigationCometFactor;
using Comet.Application.Assured.FindingTile;
using Comet.Application.Investigation.InvestigationEventDataTile;
using Comet.Application.Investigation.InvestigationEventTile;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.CometFactorNav;

[Layout(typeof(Shared.MainLayout))]
public partial class CometFactorNav : ComponentBase, IDisposable
{
    [Parameter]
    public List<InvestigationCometFactorNavModel> CometFactors { get; set; }

    [Parameter]
    public string SelectedCssClass { get; set; }

    [Parameter]
    public EventCallback<InvestigationCometFactorNavModel> CometFactorSelected { get; set; }

    [Parameter]
    public bool SingleCometFactorOnly { get; set; }

    [Parameter]
    public Guid InvestigationCometFactorId { get; set; }

    [Parameter]
    public InvestigationCometFactorNavModel CometFactor { get; set; }

    [Parameter]
    public bool ReadOnlyMode { get; set; }

    protected override void OnInitialized()
    {
        // Subscribe before Init so a selection pushed during Init still triggers a render;
        // InvokeAsync moves StateHasChanged onto the renderer's context, since notifications may
        // arrive from another thread.
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        ViewModel.Init();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        // Disposing the view model ends its service subscriptions.
        ViewModel.Dispose();
    }

    [Inject]
    private CometFactorNavViewModel ViewModel { get; set; }
}
