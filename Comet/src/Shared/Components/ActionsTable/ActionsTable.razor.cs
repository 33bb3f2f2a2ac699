/*
 * Code-behind for a Blazor table of action rows. It re-renders whenever the injected view model
 * raises PropertyChanged, and hands the parent's ActionUpdated callback to that view model each
 * time parameters are set.
 */
using System.Collections.Generic;
using Comet.Common.Constants;
using Comet.Model.Action;
using Comet.Resources.InvestigateModule.Investigation.Investigation;
using Comet.Shared.Components.ActionsTablePaged;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;

namespace Comet.Shared.Components.ActionsTable;

public partial class ActionsTable : ComponentBase
{
    [Parameter] public List<ActionTableRowModel> Actions { get; set; }
    [Parameter] public bool HasAudits { get; set; }

    [Parameter] public EventCallback<ActionTableRowModel> ActionUpdated { get; set; }

    [Inject] private ActionsTableViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        // InvokeAsync runs StateHasChanged through the component's dispatcher, so a change raised
        // off the render thread still re-renders.
        ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
    }

    protected override void OnParametersSet()
    {
        ViewModel.SetParameters(ActionUpdated);
    }

}
