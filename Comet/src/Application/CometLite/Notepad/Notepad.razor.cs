/*
 * Hosts the notepad view for one event by wiring the injected view model's property changes to a
 * re-render. It initialises the view model once with the event id, then on each parameter pass
 * asks it to reset, which reloads only when the id differs.
 */
using System;
using System.Threading.Tasks;
using Comet.Common;
using Comet.Common.Enums;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Application.CometLite.Notepad
{
    [Layout(typeof(MainLayout))]
    public partial class Notepad : IDisposable
    {
        [Inject]
        private NotepadViewModel ViewModel { get; set; }
        
        [Parameter]
        public Guid EventId { get; set; }
        
        [Parameter]
        public bool IsEdit { get; set; }
        

        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            // InitAsync stores EventId first, so the ResetState call that follows finds the same
            // id and does not reload.
            await ViewModel.InitAsync(EventId);
        }
        
        protected override async Task OnParametersSetAsync()
        {
            await ViewModel.ResetState(EventId);
        }
        
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            ViewModel.Dispose();
        }
    }
}
