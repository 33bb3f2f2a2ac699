/*
 * Code-behind for a paged actions grid: it redraws whenever its injected view model raises
 * PropertyChanged, and it passes the HasCases parameter on to that view model each time parameters
 * are set.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using Comet.Common.Constants;
using Comet.Model.Action;
using Comet.Resources.InvestigateModule.Dashboard;
using Syncfusion.Blazor.Data;
using Microsoft.AspNetCore.Components.Routing;
using Comet.Model.Models.Paging;
using Action = Comet.Model.Action.ActionTableRowModel;

namespace Comet.Shared.Components.ActionsTablePaged
{
    public partial class ActionsTablePaged : ComponentBase
    {
        [Parameter] public bool HasAudits { get; set; } = false;
        [Parameter] public bool HasCases { get; set; } = false;
        [Parameter] public EventCallback<Action> ActionUpdated { get; set; }

        public SfGrid<Action> table;
        [Inject] private ActionsTablePagedViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += (sender, e) =>
            {
                // InvokeAsync moves the re-render onto the renderer's context, since the change
                // may be raised from another thread.
                InvokeAsync(StateHasChanged);
            };
        }

        protected override void OnParametersSet()
        {
            // Runs on every parameter update, so the view model always has the current HasCases
            // value.
            ViewModel.SetParameters(HasCases);
        }
    }
}
