/*
 * Binds a view model to the Blazor component lifecycle: property changes trigger a re-render,
 * initialization loads the investigation, and disposal releases the view model.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.Summary
{
    public partial class Summary : IDisposable
    {
        [Parameter] 
        public Guid InvestigationId { get; set; }
        
        protected override async Task OnInitializedAsync()
        {
            // Subscribing before InitAsync lets changes raised during loading re-render too;
            // InvokeAsync runs StateHasChanged on the renderer's context.
            ViewModel.PropertyChanged += async (s, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(InvestigationId);
        }

        public void Dispose()
        {
            ViewModel.Dispose();
        }
    }
}
