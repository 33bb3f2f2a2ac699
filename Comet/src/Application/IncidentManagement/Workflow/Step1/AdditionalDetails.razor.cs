/*
 * Blazor component code-behind that takes a snapshot model and a case model from its parent and
 * hands both to an injected view model whenever its parameters are set.
 */
using Comet.Model.QuestionSet;
using Comet.Model.Models.Case;
using Comet.Shared;
using Syncfusion.Blazor.Cards;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Buttons;
using Comet.Model.Models.QuestionSet;
using Syncfusion.Blazor.DropDowns;
using Comet.Model.Models.DataSet;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Calendars;

namespace Comet.Application.IncidentManagement.Workflow.Step1;

[Layout(typeof(MainLayout))]
public partial class AdditionalDetails
{
    [Parameter]
    public AdditionalDetailsSnapshotModel SnapshotModel { get; set; }
    [Parameter]
    public CaseModel CaseModel { get; set; }
    [Parameter]
    public bool IsEdit { get; set; }

    /// <summary>
    /// Blazor's dependency injection fills this property before any lifecycle method runs, so it is
    /// available in OnParametersSet.
    /// </summary>
    [Inject]
    private AdditionalDetailsViewModel ViewModel { get; set; }

    /// <summary>
    /// Blazor calls this after the first render's parameters arrive and again whenever the parent
    /// supplies new ones, so the view model always receives the latest snapshot and case.
    /// </summary>
    protected override void OnParametersSet()
    {
        ViewModel.SetParameters(SnapshotModel, CaseModel);
    }
}
