/*
 * Code-behind for one event-data tile, which sends user actions either to callbacks supplied by
 * the parent or to an injected view model. It re-renders whenever the view model raises
 * PropertyChanged. The view model is set up once in OnInitialized with the read-only flag, the
 * grid flag and the opt-out callback. The current Model is then pushed to it each time parameters
 * are set. Disposing the tile disposes the view model.
 */
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationEventData;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Navigations;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.InvestigationEventDataTile
{
    [Layout(typeof(Comet.Shared.MainLayout))]
    public partial class InvestigationEventDataTile : ComponentBase, IDisposable
    {
        [Parameter]
        public EventCallback ParentOnClick { get; set; }

        [Parameter]
        public string CssClass { get; set; }

        [Parameter]
        public InvestigationEventDataModel Model { get; set; }

        [Parameter]
        public bool IsInvestigationCometFactor { get; set; }

        [Parameter]
        public EventCallback<InvestigationEventDataModel> OnShowEvidenceMode { get; set; }

        [Parameter]
        public EventCallback<(Guid id, string direction)> OnUpdateCometFactorOrder { get; set; }

        [Parameter]
        public EventCallback<InvestigationCometFactorModel> OnUpdateCometFactorOptOut { get; set; }

        [Parameter]
        public bool OptOutEnabled { get; set; }

        [Parameter]
        public bool ReadOnlyMode { get; set; }

        [Parameter]
        public bool IsOnSidGrid { get; set; }

        [Inject]
        private InvestigationEventDataTileViewModel ViewModel { get; set; }

        public SfContextMenu<MenuItem> ContextMenu { get; set; }

        protected override void OnInitialized()
        {
            // PropertyChanged may be raised outside the renderer's context, so InvokeAsync routes
            // StateHasChanged back onto it.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            // This runs only once, so later changes to ReadOnlyMode, IsOnSidGrid or
            // OnUpdateCometFactorOptOut do not reach the view model; only Model is refreshed in
            // OnParametersSet.
            ViewModel.Init(ReadOnlyMode, IsOnSidGrid, OnUpdateCometFactorOptOut);
        }

        protected override void OnParametersSet()
        {
            ViewModel.SetParameters(Model);
        }
        private async Task SelectedHandler(MenuEventArgs<MenuItem> e)
        {
            // The menu is closed before the awaited handler runs, so it does not stay open while
            // the selected item's work completes.
            ContextMenu.Close();
            await ViewModel.SelectedHandler(e.Item.Id);
        }

        private async Task OnInputUpdate(KeyboardEventArgs args)
        {
            // Enter commits the edit through the same Blur path as losing focus; any other key
            // does nothing here.
            if (args.Key == "Enter")
            {
                await ViewModel.Blur();
            }
        }

        private void OnDescriptionChanged(ChangeEventArgs args)
        {
            // A null value is skipped; any non-null value is cast directly to string.
            if (args.Value != null)
            {
                var description = (string)args.Value;
                ViewModel.UpdateCharsLeft(description);
            }
        }

        public async Task ShowEvidenceModeAsync()
        {
            await OnShowEvidenceMode.InvokeAsync(Model);
        }

        public async Task MoveCometFactorDown()
        {
            // Value throws InvalidOperationException when the model has no comet factor id, so
            // this only works for tiles backed by a comet factor.
            await OnUpdateCometFactorOrder.InvokeAsync((Model.InvestigationCometFactorId.Value, "Down"));
        }

        public async Task MoveCometFactorUp()
        {
            await OnUpdateCometFactorOrder.InvokeAsync((Model.InvestigationCometFactorId.Value, "Up"));
        }
        private string DetermineEventCssClass(InvestigationEventDataModel model)
        {
            // Both conditions are needed: a causal tile outside evidence mode still gets plain
            // "data-tile".
            if (model.IsCausal && ViewModel.IsEvidenceMode)
            {
                return "data-tile causal-highlight";
            }

            return "data-tile";
        }

        public void Dispose()
        {
            ViewModel.Dispose();
        }

        public async Task OnClick()
        {
            // A bound parent handler takes precedence; the view model's own selection runs only
            // when none is bound.
            if (ParentOnClick.HasDelegate)
            {
                await ParentOnClick.InvokeAsync();
            }
            else
            {
                await ViewModel.ProcessTileSelection();
            }
        }
    }
}
