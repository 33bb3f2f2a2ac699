/*
 * Renders a Stepper from the Links exposed by an injected view model, initialising it once and
 * re-rendering whenever it raises PropertyChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using Comet.Shared;
using Comet.Shared.Components;

namespace Comet.Application.Assured
{
    [Layout(typeof(MainLayout))]
    public class AuditStepper : ComponentBase, IDisposable
    {
        [Inject] private AuditStepperViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            ViewModel.Init();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Stepper>(0);
            builder.AddComponentParameter(1, "Links", ViewModel.Links);
            builder.CloseComponent();
        }

        /// <summary>
        /// Passes disposal on to the view model when the renderer removes this component.
        /// </summary>
        public void Dispose()
        {
            ViewModel.Dispose();
        }
    }
}
