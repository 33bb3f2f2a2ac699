/*
 * Blazor row component that gives its factor id, root map and disabled flag to an injected row
 * view model and re-renders on each PropertyChanged the view model raises. Initialization sets the
 * view model up once, including its notepad subscription. Later parameter sets pass on only the
 * root map and the disabled flag, so CometFactorId is read once, at initialization.
 */
namespace Comet.Application.CometLite.CometLiteRootMapRow
{
    using System;
    using System.Threading.Tasks;

    using Comet.Model.RootMap;
    using Comet.Shared;

    using Microsoft.AspNetCore.Components;

    [Layout(typeof(MainLayout))]
    public partial class CometLiteRootMapRow : IDisposable
    {
        [Inject]
        private CometLiteRootMapRowViewModel ViewModel { get; set; }

        [Parameter]
        public Guid CometFactorId { get; set; }

        [Parameter]
        public RootMapModel RootMap { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        protected override async Task OnInitializedAsync()
        {
            this.ViewModel.PropertyChanged += async (sender, e) =>
            {
                await this.InvokeAsync(this.StateHasChanged);
            };

            await this.ViewModel.InitAsync(this.CometFactorId, this.RootMap, this.Disabled);
            await base.OnInitializedAsync();
        }

        protected override async Task OnParametersSetAsync()
        {
            // Blazor also runs this after OnInitializedAsync, so the root cause is fetched twice
            // on the first render.
            await this.ViewModel.RefreshAsync(this.RootMap, this.Disabled);
            await base.OnParametersSetAsync();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.ViewModel.Dispose();
        }
    }
}
