/*
 * Blazor code-behind that hands its Category list and InvestigationEdit flag to its ViewModel and
 * re-renders whenever that ViewModel raises PropertyChanged. OnInitialized subscribes, then calls
 * Init once. OnParametersSet runs after that and on each parameter update, so at startup the state
 * is computed twice.
 */
namespace Comet.Application.CometLite.CometLiteReviewAndActionsCard;

using Comet.Shared.Abstractions;
using Comet.Model.Models.InvestigationRootCause;
using Microsoft.AspNetCore.Components;
using Comet.Shared;
using System.Collections.Generic;
using Comet.Application.CometLite.CometLiteReviewAndActionsCategory;

[Layout(typeof(MainLayout))]
public partial class CometLiteReviewAndActionsCard : ComponentBase
{
    [Parameter] public List<InvestigationRootCauseCategoryDisplayModel> Category { get; set; }
    [Parameter] public bool InvestigationEdit { get; set; }

    protected override void OnInitialized()
    {
        // Subscribing before Init means changes raised during Init already trigger a re-render.
        // InvokeAsync routes StateHasChanged through the renderer's context.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        ViewModel.Init(Category, InvestigationEdit);
    }

    protected override void OnParametersSet()
    {
        ViewModel.Refresh(Category);
    }
}
