/*
 * Hosts one toast element positioned at bottom centre with no show or hide animation, and hands
 * that element to an injected view model once it exists. The view model is told each time a toast
 * closes and is disposed along with the component.
 */
using System;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Notifications;

namespace Comet.Shared
{
    public class Toast : ComponentBase, IDisposable
    {
        [Inject] private IToastViewModel ViewModel { get; set; }
        /// <summary>
        /// Filled by the reference capture below during rendering, so it is null until the first
        /// render has finished.
        /// </summary>
        public SfToast toastObj { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<SfToast>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<ToastEvents>(2);
                // Each closed toast is reported to the view model; the close arguments are dropped
                // because the handler takes none.
                __builder2.AddComponentParameter(3, "Closed", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Syncfusion.Blazor.Notifications.ToastCloseArgs>(this, new System.Action(ViewModel.OnToastClosed)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(4, "\r\n    ");
                __builder2.OpenComponent<ToastPosition>(5);
                __builder2.AddComponentParameter(6, "X", "Center");
                __builder2.AddComponentParameter(7, "Y", "Bottom");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(8, "\r\n    ");
                __builder2.OpenComponent<ToastAnimationSettings>(9);
                __builder2.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<ToastShowAnimationSettings>(11);
                    __builder3.AddComponentParameter(12, "Effect", Syncfusion.Blazor.Notifications.ToastEffect.None);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(13, "\r\n        ");
                    __builder3.OpenComponent<ToastHideAnimationSettings>(14);
                    __builder3.AddComponentParameter(15, "Effect", Syncfusion.Blazor.Notifications.ToastEffect.None);
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.AddComponentReferenceCapture(16, (__value) => {
toastObj = (SfToast)__value;
            });
            __builder.CloseComponent();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Init runs only after the first render, the earliest point at which toastObj holds
            // the captured instance; later renders do not pass it again.
            if (firstRender)
            {
                ViewModel.Init(toastObj);
            }
        }

        public void Dispose()
        {
            // The injected view model is disposed together with the component.
            GC.SuppressFinalize(this);
            ViewModel.Dispose();
        }
    }
}
