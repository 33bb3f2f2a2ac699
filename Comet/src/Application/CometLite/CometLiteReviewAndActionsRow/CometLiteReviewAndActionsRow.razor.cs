/*
 * Code-behind for one root-cause row, wired the same way as the card and category: it subscribes
 * to PropertyChanged, calls Init once with RootCause and the edit flag, then calls Refresh with
 * RootCause after every parameter set.
 */
namespace Comet.Application.CometLite.CometLiteReviewAndActionsRow;

using Comet.Shared.Abstractions;
using Comet.Model.InvestigationRootCause;
using Microsoft.AspNetCore.Components;
using Comet.Shared;
using Microsoft.AspNetCore.Components.Web;
using System.Text.Json;

[Layout(typeof(MainLayout))]
public partial class CometLiteReviewAndActionsRow : ComponentBase
{
    [Parameter] public InvestigationRootCauseModel RootCause { get; set; }
    [Parameter] public bool InvestigationEdit { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        ViewModel.Init(RootCause, this.InvestigationEdit);
    }

    protected override void OnParametersSet()
    {
        ViewModel.Refresh(RootCause);
    }
}
