/*
 * Blazor page that leaves root-map loading to its injected view model for the InvestigationId
 * route value and re-renders whenever the view model raises PropertyChanged. The handler is
 * attached before InitAsync runs, so values pushed during loading also cause a render, and Dispose
 * ends the view model's subscriptions.
 */
using System;
using System.Threading.Tasks;

using Comet.Application.CometLite.CometLiteRootMaps;
using Comet.Application.CometLite.CometLiteRootMapCategory;
using Comet.Application.Investigation.Spinner;
using Comet.Model.Models.RootMap;
using Comet.Shared;

using Microsoft.AspNetCore.Components;

namespace Comet.Application.CometLite.CometLiteRootMaps;

[Layout(typeof(MainLayout))]
public partial class CometLiteRootMaps : IDisposable
{
    [Inject]
    private CometLiteRootMapsViewModel ViewModel { get; set; }

    [Parameter]
    public Guid InvestigationId { get; set; }

    [Parameter]
    public bool IsEdit { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // InvokeAsync marshals the re-render onto the renderer's context, because the view model
        // can raise PropertyChanged from observable callbacks.
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };

        await ViewModel.InitAsync(InvestigationId);

        await base.OnInitializedAsync();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }
}
