/*
 * Ties the view model's lifetime to the component: OnInitialized subscribes to PropertyChanged,
 * and Dispose unsubscribes before disposing a view model that implements IDisposable.
 */
using System;
using System.ComponentModel;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared
{
    /// <summary>
    /// A component bound to its injected view model: it re-renders whenever the view model raises
    /// PropertyChanged.
    /// </summary>
    public abstract class ViewBase<TViewModel> : ComponentBase, IDisposable where TViewModel : ViewModelBase
    {
        [Inject] protected TViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            // Blazor sets injected properties before OnInitialized runs, so ViewModel is already
            // set here.
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            base.OnInitialized();
        }

        private async void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // InvokeAsync moves the re-render onto the renderer's context, because PropertyChanged
            // may be raised from another thread.
            await InvokeAsync(StateHasChanged);
        }

        public virtual void Dispose()
        {
            // Without this, a view model that outlives the component would keep calling into the
            // disposed component.
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            (ViewModel as IDisposable)?.Dispose();
        }
    }
}
