/*
 * Renders a modal dialog titled "Select Case Risk Rating" that hosts the risk matrix snapshot
 * component, with Cancel and Save buttons. The render tree is built by hand, and all state and
 * actions live in the injected CaseRiskRatingModalViewModel. OnInitialized hooks the view model's
 * PropertyChanged event to re-render the component and passes the dialog reference to its Init.
 * Matrix selections go to ViewModel.RiskMatrixScoreUpdated, Save calls ViewModel.Save, and Cancel
 * calls ModalDialogReference.Cancel directly.
 */
using System.Collections.Generic;
using Comet.Application.IncidentManagement.Admin.RiskMatrix.Snapshot;
using Comet.DialogSystem;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixScoreLocation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Syncfusion.Blazor.Popups;
using Comet.Shared;

namespace Comet.Application.IncidentManagement.Workflow.Step2.CaseRiskRatingModal;

[Layout(typeof(MainLayout))]
public class CaseRiskRatingModal : ComponentBase
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }
    
    [Parameter]
    public RiskMatrixCaseSnapshotModel RiskMatrixCaseSnapshot { get; set; }
    
    [Parameter] 
    public RiskMatrixScoreLocationModel SelectedScoreLocation { get; set; }
    
    public RiskMatrixScoreModel RiskMatrixScore { get; set; }

    protected override void OnInitialized()
    {
        // InvokeAsync moves StateHasChanged onto the renderer's synchronisation context, since
        // PropertyChanged may be raised from elsewhere. The handler is a lambda and is never
        // detached.
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        ViewModel.Init(ModalDialogReference);
    }

    /// <summary>
    /// Sequence numbers are fixed literals because Blazor's diffing relies on each position keeping
    /// the same unique number across renders.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<SfDialog>(0);
        __builder.AddComponentParameter(1, "IsModal", true);
        __builder.AddComponentParameter(2, "Visible", true);
        __builder.AddComponentParameter(3, "Width", "auto");
        // With prerendering off, no close icon and Escape disabled, the dialog can only be ended
        // through the Cancel and Save buttons.
        __builder.AddComponentParameter(4, "AllowPrerender", false);
        __builder.AddComponentParameter(5, "ShowCloseIcon", false);
        __builder.AddComponentParameter(6, "CloseOnEscape", false);
        __builder.AddComponentParameter(7, "AllowDragging", true);
        __builder.AddAttribute(8, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.OpenComponent<DialogTemplates>(9);
            dialogBuilder.AddAttribute(10, "Header", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.AddContent(11, "Select Case Risk Rating");
            }));
            dialogBuilder.AddAttribute(12, "Content", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<RiskMatrixSnapshot>(13);
                // The matrix takes a list, so a single selected location is wrapped in a one-item
                // list and no selection becomes an empty list.
                contentBuilder.AddComponentParameter(14, "SelectedScoresLocations", SelectedScoreLocation != null ? new List<RiskMatrixScoreLocationModel>() { SelectedScoreLocation } : new List<RiskMatrixScoreLocationModel>());
                contentBuilder.AddComponentParameter(15, "RiskMatrixScoreUpdated", EventCallback.Factory.Create<RiskMatrixScoreLocationModel>(this, ViewModel.RiskMatrixScoreUpdated));
                contentBuilder.AddComponentParameter(16, "RiskMatrixCaseSnapshot", RiskMatrixCaseSnapshot);
                contentBuilder.CloseComponent();
            }));
            dialogBuilder.CloseComponent();
            dialogBuilder.OpenComponent<DialogButtons>(17);
            dialogBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(buttonsBuilder =>
            {
                buttonsBuilder.OpenComponent<DialogButton>(19);
                buttonsBuilder.AddComponentParameter(20, "Content", "Cancel");
                // Cancel ends the dialog through its reference without calling the view model.
                buttonsBuilder.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModalDialogReference.Cancel()));
                buttonsBuilder.CloseComponent();
                buttonsBuilder.OpenComponent<DialogButton>(22);
                buttonsBuilder.AddComponentParameter(23, "Content", "Save");
                buttonsBuilder.AddComponentParameter(24, "IsPrimary", true);
                buttonsBuilder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Save));
                buttonsBuilder.CloseComponent();
            }));
            dialogBuilder.CloseComponent();
        }));
        __builder.CloseComponent();
    }
    
    /// <summary>
    /// Injection sets ViewModel before OnInitialized runs, which depends on it being present.
    /// </summary>
    [Inject] private CaseRiskRatingModalViewModel ViewModel { get; set; }
}
