/*
 * Blazor code-behind for a single root-map row, which hands its two parameters to an injected view
 * model and redraws whenever that view model raises PropertyChanged. Init runs once, and SetState
 * runs on every parameter set to reload the row's root cause.
 */
using Comet.Model.RootMap;
using Comet.Application.Investigation.RootMapSubCategory;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Inputs;
using System;
using System.Threading.Tasks;
using Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse;

namespace Comet.Application.Investigation.RootMapRow
{
    [Layout(typeof(MainLayout))]
    public partial class RootMapRow
    {
        [Parameter]
        public Guid CometFactorId { get; set; }

        [Parameter]
        public RootMapModel RootMap { get; set; }

        [Inject]
        private RootMapRowViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            // Rendering goes through InvokeAsync so that changes raised from subscription
            // callbacks or awaited continuations are rendered on the component's dispatcher.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            ViewModel.Init();
        }

        protected override async Task OnParametersSetAsync()
        {
            await ViewModel.SetState(CometFactorId, RootMap);
        }
    }
}
