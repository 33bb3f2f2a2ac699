/*
 * Shows risk matrix likelihood admin data from an injected view model. The component re-renders
 * whenever that view model raises PropertyChanged, and shows description tooltips only when
 * JavaScript reports the text overflows its element.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Application.IncidentManagement.Admin.RiskMatrixLikelihood;
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Shared;
using Comet.Shared.Components.InfoPanel;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixLikelihood;

[HasPermission(IncidentManagementPermissions.IncidentManagementManagement)]
public partial class RiskMatrixLikelihood : ComponentBase, IDisposable
{
    [Inject]
    private IJSRuntime JSRuntime { get; set; }
    
    [Inject]
    private RiskMatrixLikelihoodViewModel ViewModel { get; set; }

    /// <summary>
    /// Element references keyed by row id; OnTooltipOpen reads by id, so an id with no entry throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<Guid, ElementReference> descriptionElements = new ();

    protected override async Task OnInitializedAsync()
    {
        // Subscribed before InitAsync so changes raised during initialization also trigger a
        // re-render.
        ViewModel.PropertyChanged +=
            async (sender, e) =>
            {
                // InvokeAsync runs StateHasChanged on the renderer's dispatcher, since the event
                // may fire from another thread.
                await InvokeAsync(StateHasChanged);
            };
        await ViewModel.InitAsync();
    }

    private async Task OnTooltipOpen(TooltipEventArgs args, Guid id)
    {
        // Your logic to check if text is overflowing
        bool isOverflowing = await JSRuntime.InvokeAsync<bool>("elementIsOverflowing", descriptionElements[id]);
        // Cancelling hides the tooltip whenever the full text already fits.
        args.Cancel = !isOverflowing;
    }
    
    public void Dispose()
    {
        ViewModel?.Dispose();
    }
}
