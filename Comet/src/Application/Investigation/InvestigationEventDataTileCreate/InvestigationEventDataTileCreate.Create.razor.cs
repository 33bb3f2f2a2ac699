/*
 * A component for typing in a new event-data tile under the event given by InvestigationEventId.
 * The view model is initialised once in OnInitialized, and each property change it raises
 * re-renders the component. Pressing Enter saves with true, while losing focus saves with false.
 * Dispose releases the JavaScript object reference and the view model.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.InvestigationEventDataTileCreate
{
    [Layout(typeof(Shared.MainLayout))]
    public partial class InvestigationEventDataTileCreate : ComponentBase, IDisposable
    {
        #region Properties

        [Parameter]
        public Guid InvestigationEventId { get; set; }

        [Inject]
        private InvestigationEventDataTileCreateViewModel ViewModel { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a new event that the user can type in.
        /// </summary>
        public async void AddNew()
        {
            // The new entry is created in the view model before focus is requested, so the input
            // named by InputId belongs to it.
            ViewModel.AddNew();

            await Focus();
        }

        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (s, e) => await InvokeAsync(StateHasChanged);
            // Runs only on first initialisation, so a later change to InvestigationEventId does
            // not re-initialise the view model.
            ViewModel.Init(InvestigationEventId);

            base.OnInitialized();
        }

        private async void OnInputUpdate(KeyboardEventArgs args)
        {
            // Only the Enter key saves; every other key press is ignored here.
            if (args.Key == "Enter")
            {
                await ViewModel.Save(true);
            }
        }
        #endregion

        #region Focus
        public async Task Focus()
        {
            // Calls the page's JavaScript "focus" function with the view model's InputId as the
            // element identifier.
            await JSRuntime.InvokeVoidAsync("focus", ViewModel.InputId);
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            // The reference exists only after the first render, so it is null when the component
            // is disposed before rendering.
            componentReference?.Dispose();
            ViewModel.Dispose();
        }

        private DotNetObjectReference<InvestigationEventDataTileCreate> componentReference;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (firstRender)
            {
                // Created once on the first render and kept until Dispose.
                componentReference = DotNetObjectReference.Create(this);
            }
        }

        private async void OnFocusOut(FocusEventArgs obj)
        {
            // Losing focus passes false, unlike the Enter path, which passes true.
            await ViewModel.Save(false);
        }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        #endregion
    }
}
