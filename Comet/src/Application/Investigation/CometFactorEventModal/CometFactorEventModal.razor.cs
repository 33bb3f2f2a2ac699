/*
 * Renders a modal whose state lives in an injected view model. On initialization it subscribes to
 * the view model's change notifications and then hands over its two parameters. Disposing the
 * component disposes the view model.
 */
#pragma warning disable 1591

namespace Comet.Application.Investigation.CometFactorEventModal
{
    using Comet.Application.Investigation.CometFactorEventModal;
    using Comet.DialogSystem;
    using Syncfusion.Blazor.Buttons;
    using System;
    using global::System.ComponentModel;
    using global::System.Net.Http;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::Microsoft.AspNetCore;
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Routing;
    using global::Microsoft.AspNetCore.Authorization;
    using global::Microsoft.JSInterop;
    [global::Microsoft.AspNetCore.Components.LayoutAttribute(typeof(global::Comet.Shared.MainLayout))]
    public partial class CometFactorEventModal : ComponentBase, IDisposable
    {
        [Parameter]
        public bool UseEventDataMode { get; set; }

        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }
        protected override void OnInitialized()
        {
            // InvokeAsync lets notifications raised off the renderer's context still trigger a
            // re-render. Subscribing before Init means changes made during Init also render.
            ViewModel.PropertyChanged += async(sender, e) =>
            { 
                await InvokeAsync(StateHasChanged);
            };
            // This runs only once, so later parameter changes never reach the view model.
            ViewModel.Init(UseEventDataMode, ModalDialogReference);
            base.OnInitialized();
        }

        public void Dispose() {              
            ViewModel?.Dispose();            
        }

        [Inject]
        private CometFactorEventModalViewModel ViewModel { get; set; }
    }
}
