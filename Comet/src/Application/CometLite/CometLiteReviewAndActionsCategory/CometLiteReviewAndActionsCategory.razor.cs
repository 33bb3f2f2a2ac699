/*
 * Code-behind for a category component that passes its RootCauses list and edit flag to its
 * ViewModel. It subscribes to PropertyChanged before Init so changes re-render it. Later parameter
 * updates go through Refresh, which leaves the edit flag unchanged.
 */
namespace Comet.Application.CometLite.CometLiteReviewAndActionsCategory;

using Comet.Shared.Abstractions;
using Comet.Model.InvestigationRootCause;
using Microsoft.AspNetCore.Components;
using Comet.Shared;
using System.Collections.Generic;

[Layout(typeof(MainLayout))]
public partial class CometLiteReviewAndActionsCategory : ComponentBase
{
    [Parameter] public List<InvestigationRootCauseModel> RootCauses { get; set; }
    [Parameter] public bool InvestigationEdit { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        ViewModel.Init(RootCauses, this.InvestigationEdit);
    }

    protected override void OnParametersSet()
    {
        ViewModel.Refresh(RootCauses);
    }
}
