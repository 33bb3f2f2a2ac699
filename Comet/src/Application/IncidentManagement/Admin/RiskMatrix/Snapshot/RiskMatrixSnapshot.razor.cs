/*
 * Renders the risk matrix grid as a Blazor component. It hands its parameters once to an injected
 * view model, which builds the cells, and it re-renders whenever that view model reports a
 * property change.
 */
using Comet.Common;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Resources.IncidentManagementModule.Admin.RiskMatrix.Snapshot;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.ComponentModel;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrix.Snapshot;

[Layout(typeof(MainLayout))]
public partial class RiskMatrixSnapshot
{
    [Inject]
    private RiskMatrixSnapshotViewModel ViewModel { get; set; }

    [Parameter]
    public EventCallback<RiskMatrixScoreLocationModel> RiskMatrixScoreUpdated { get; set; }

    [Parameter]
    public RiskMatrixCaseSnapshotModel RiskMatrixCaseSnapshot { get; set; }

    [Parameter]
    public RiskMatrixScoreLocationModel HighestRiskRating { get; set; }

    [Parameter]
    public List<RiskMatrixScoreLocationModel> SelectedScoresLocations { get; set; } = new();

    [Parameter]
    public int Width { get; set; } = 650;

    [Parameter]
    public bool ReadOnly { get; set; }

    protected override void OnInitialized()
    {
        // InvokeAsync runs the re-render on the renderer's context, because the change notice may
        // come from outside it.
        ViewModel.PropertyChanged += async (sender, e) => 
        {
            await InvokeAsync(StateHasChanged);
        };
        // OnInitialized runs once per component instance, so later parameter changes do not reach
        // the view model.
        ViewModel.Init(RiskMatrixScoreUpdated, RiskMatrixCaseSnapshot, SelectedScoresLocations, Width, ReadOnly);
    }
}
