/*
 * Routed page component that shows the SID grid view for the investigation id in its route. It
 * subscribes to the injected view model's change notifications, so any view model change triggers
 * a re-render, and then has the view model load the investigation. It keeps the container element
 * reference that a child view reports, and it disposes the view model together with the page.
 */
using System;
using System.Threading.Tasks;
using Comet.Application.Investigation.InvestigationEvents;
using Comet.Application.Investigation.InvestigationLayout;
using Comet.Application.Investigation.SidGrid.SidGridOverviewMap;
using Comet.Common;
using Comet.Reliability.Chart.InvestigationChart;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Buttons;

namespace Comet.Application.Investigation.SidGrid;

[Layout(typeof(InvestigationLayout.InvestigationLayout))]
[Route("/sid-grid/{InvestigationId:guid}")]
[HasInvestigationPermissions]
public partial class SidGrid : ComponentBase, IDisposable
{
    #region Public Properties

    [Parameter]
    public Guid InvestigationId { get; set; }
    
    private global::Microsoft.AspNetCore.Components.ElementReference SidGridContainerRef {get; set;}

    #endregion

    #region Protected Methods

    protected override async Task OnInitializedAsync()
    {
        // The handler is attached before InitAsync so that changes raised while the investigation
        // loads already cause a re-render.
        ViewModel.PropertyChanged += async (_, _) =>
        {
            // InvokeAsync moves the re-render onto the renderer's context, because notifications
            // can arrive from the state service on another thread.
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync(InvestigationId);
    }

    /// <summary>
    /// The events view invokes this through its callback. Once the stored reference has an Id,
    /// RenderOverviewMap can show the map.
    /// </summary>
    private void OnSidGridContainerRefChanged(ElementReference sidGridContainerRef)
    {
        SidGridContainerRef = sidGridContainerRef;
    }

    public void Dispose() => ViewModel.Dispose();

    #endregion

    #region Private Properties

    [Inject]
    private SidGridViewModel ViewModel { get; set; }

    #endregion
}
