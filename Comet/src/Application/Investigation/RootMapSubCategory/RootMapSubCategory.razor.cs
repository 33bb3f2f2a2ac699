/*
 * Blazor code-behind for one sub-category panel. It initialises its injected view model with
 * Category and CometFactorId once, pushes both again on every parameter set, redraws on
 * PropertyChanged and disposes the view model along with the component.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.ComponentModel;
using System.Net.Http;
using Comet.Model.Models.RootMap;
using Comet.Model.RootMap;
using Comet.Shared;
using Syncfusion.Blazor.DropDowns;
using Comet.Application.Investigation.RootMapRow;
using Comet.Resources.Common;

namespace Comet.Application.Investigation.RootMapSubCategory
{
    [Layout(typeof(MainLayout))]
    public partial class RootMapSubCategory : IDisposable
    {
        [Parameter]
        public Guid CometFactorId { get; set; }

        [Parameter]
        public RootMapCategoryDisplayModel Category { get; set; }

        [Inject]
        private RootMapCategoryViewModel ViewModel { get; set; }


        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            // Init calls SetState itself, so on first render SetState runs twice: once here and
            // once from OnParametersSet.
            ViewModel.Init(Category, CometFactorId);
        }

        protected override void OnParametersSet()
        {
            ViewModel.SetState(Category, CometFactorId);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            // Disposing the view model ends its subscriptions to the shared investigation and
            // analysis streams.
            ViewModel.Dispose();
        }
    }
}
