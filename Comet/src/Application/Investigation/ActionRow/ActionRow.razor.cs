/*
 * Renders one assured action row by delegating state and commands to an injected view model. The
 * view model is initialized once with the closed and modal flags. On every parameter update it is
 * given the current AssuredAction, so the row tracks the parent's data.
 */
using Comet.Model.Models.AssuredAction;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.ActionRow
{
    [Layout(typeof(MainLayout))]
    public partial class ActionRow
    {
        [Inject] private ActionRowViewModel ViewModel { get; set; }
        [Parameter] public AssuredActionModel AssuredAction { get; set; }
        [Parameter] public bool IsClosed { get; set; }
        [Parameter] public bool ActionModal { get; set; }

        protected override void OnInitialized()
        {
            // Any view model property change triggers a re-render through InvokeAsync, so updates
            // raised off the render context are marshalled back onto it.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            // Runs only on first initialization, so later changes to IsClosed or ActionModal are
            // not passed on to the view model.
            ViewModel.Init(IsClosed, ActionModal);
        }

        protected override void OnParametersSet()
        {
            // Runs after every parameter set, including the first, so the action is always loaded
            // before the first render.
            ViewModel.SetActionState(AssuredAction);
        }
    }
}
