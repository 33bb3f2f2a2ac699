/*
 * Code-behind for the scoring set table: it re-renders on every view-model property change and
 * disposes the view model with the component.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using System;

namespace Comet.Application.Assured.Admin.ScoringSystem
{
    [Layout(typeof(MainLayout))]
    public partial class ScoringSetTable : IDisposable
    {
        protected override void OnInitialized()
        {
            this.ViewModel.PropertyChanged += (async (sender, e) =>
            {
                await this.InvokeAsync(this.StateHasChanged);
            });
            // Init runs after the handler is attached, so changes it raises also render.
            ViewModel.Init();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.ViewModel.Dispose();
        }

        [Inject]
        private ScoringSetTableViewModel ViewModel { get; set; }
    }
}
