/*
 * Renders one investigation event tile as a Blazor component and hands its user actions to an
 * injected view model. On initialization it re-renders whenever the view model raises
 * PropertyChanged, then calls Init with the read-only, grid and opt-out settings. Each parameter
 * update passes Model to the view model. Clicks go to the parent callback when one is bound. The
 * move methods raise OnUpdateCometFactorOrder with the factor id and a direction.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Navigations;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationCometFactor;
using Comet.Common.Constants;
using Comet.Shared;

namespace Comet.Application.Investigation.InvestigationEventTile
{
    [Layout(typeof(MainLayout))]
    public partial class InvestigationEventTile : ComponentBase, IDisposable
    {
        [Parameter] public EventCallback ParentOnClick { get; set; }
        [Parameter] public string CssClass { get; set; }
        [Parameter] public InvestigationEventModel Model { get; set; }
        [Parameter] public bool IsInvestigationCometFactor { get; set; }
        [Parameter] public EventCallback<(Guid CometFactorId, string Direction)> OnUpdateCometFactorOrder { get; set; }
        [Parameter] public EventCallback<InvestigationCometFactorModel> OnUpdateCometFactorOptOut { get; set; }
        [Parameter] public bool OptOutEnabled { get; set; }
        [Parameter] public bool ReadOnlyMode { get; set; }
        [Parameter] public bool IsOnSidGrid { get; set; }
        [Inject] InvestigationEventTileViewModel ViewModel { get; set; }
        private SfContextMenu<MenuItem> ContextMenu { get; set; }


        protected override void OnInitialized()
        {
            // InvokeAsync runs StateHasChanged on the renderer's synchronization context,
            // whichever thread raised the event.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            // Init runs only once, so later changes to ReadOnlyMode, IsOnSidGrid or the opt-out
            // callback do not reach the view model; only Model is refreshed in OnParametersSet.
            ViewModel.Init(ReadOnlyMode, IsOnSidGrid, OnUpdateCometFactorOptOut);
        }

        protected override void OnParametersSet() => ViewModel.SetParameters(Model);
        private async void OnInputUpdate(KeyboardEventArgs args)
        {
            // Only the Enter key triggers Blur; all other keys are ignored here.
            if (args.Key == "Enter")
            {
                await ViewModel.Blur();
            }
        }
        private async Task SelectedHandler(MenuEventArgs<MenuItem> e)
        {
            // The menu is closed before the view model handler is awaited, so it does not stay
            // open while that work runs.
            ContextMenu.Close();

            await ViewModel.SelectedHandler(e.Item.Id);
        }

        public async Task OnClick()
        {
            // A bound parent handler takes precedence, and the view model's own tile selection
            // then does not run.
            if (ParentOnClick.HasDelegate)
            {
                await ParentOnClick.InvokeAsync();
            }
            else
            {
                await ViewModel.ProcessTileSelection();
            }
        }

        private void OnDescriptionChanged(ChangeEventArgs args)
        {
            // A null value leaves the count unchanged, and any non-null value must be a string for
            // the cast to succeed.
            if (args.Value != null)
            {
                var desc = (string)args.Value;
                ViewModel.UpdateCharsLeft(desc);
            }
        }

        public async Task MoveCometFactorDown()
        {
            // This requires InvestigationCometFactorId to have a value, because .Value throws on
            // null.
            await OnUpdateCometFactorOrder.InvokeAsync(
                (ViewModel.EventModel.InvestigationCometFactorId.Value,
                IncrementConstant.Down));
        }

        public async Task MoveCometFactorUp()
        {
            await OnUpdateCometFactorOrder.InvokeAsync(
                (ViewModel.EventModel.InvestigationCometFactorId.Value,
                IncrementConstant.Up));
        }

        private string DetermineEventCssClass(InvestigationEventModel model)
        {
            // Both conditions must hold: a causal event outside evidence mode gets only
            // "event-tile".
            if (model.IsCausal && ViewModel.IsEvidenceMode)
                return "event-tile causal-highlight";

            return "event-tile";
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
