/*
 * Component code-behind for the investigation action tracker: it hooks the view model's property
 * changes to a re-render, then initialises the view model for the InvestigationId parameter.
 */
using Comet.Application.Investigation.InvestigationLayout;
using Comet.Common;
using Microsoft.AspNetCore.Components;
using Comet.Shared;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services;

namespace Comet.Application.Investigation.InvestigationActionTracker
{
    public partial class InvestigationActionTracker : ComponentBase
    {
        [Parameter]
        public Guid InvestigationId { get; set; }
        
        [Inject]
        private InvestigationActionTrackerViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;

            await ViewModel.InitAsync(InvestigationId);
        }

        /// <summary>
        /// Every view model change re-renders through InvokeAsync, which runs StateHasChanged on
        /// the component's dispatcher whichever thread raised the event.
        /// </summary>
        private async void OnViewModelPropertyChanged(object _, PropertyChangedEventArgs __)
        {
            await InvokeAsync(StateHasChanged);
        }
    }
}
