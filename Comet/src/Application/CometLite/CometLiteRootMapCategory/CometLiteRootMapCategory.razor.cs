/*
 * Blazor component that passes its RootMaps parameter to an injected view model and re-renders
 * whenever that view model raises PropertyChanged. Initialization subscribes the view model to its
 * streams and loads the list. Each later parameter set reloads the list. Disposal disposes the
 * view model, which ends its subscriptions.
 */
namespace Comet.Application.CometLite.CometLiteRootMapCategory
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Comet.Model.RootMap;
    using Comet.Shared;

    using Microsoft.AspNetCore.Components;

    [Layout(typeof(MainLayout))]
    public partial class CometLiteRootMapCategory : IDisposable
    {
        [Inject]
        private CometLiteRootMapCategoryViewModel ViewModel { get; set; }

        [Parameter]
        public List<RootMapModel> RootMaps { get; set; }

        [Parameter]
        public bool IsEdit { get; set; }

        protected override async Task OnInitializedAsync()
        {
            this.ViewModel.PropertyChanged += async (sender, e) =>
            {
                // InvokeAsync runs the re-render on the renderer's context, because the event can
                // be raised from an observable callback.
                await this.InvokeAsync(this.StateHasChanged);
            };

            this.ViewModel.Init(this.RootMaps);
            await base.OnInitializedAsync();
        }

        protected override void OnParametersSet()
        {
            // Blazor also calls this right after initialization, so the first render loads the
            // list twice.
            this.ViewModel.LoadRootMaps(this.RootMaps);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.ViewModel.Dispose();
        }
    }
}
