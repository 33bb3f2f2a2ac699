/*
 * Overlay spinner component whose visibility follows the view model's IsLoading. It re-renders on
 * every view model property change. Dispose detaches the handler it stored and then disposes the
 * view model.
 */
using System.ComponentModel;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Comet.Application.Investigation.Spinner;

[Layout(typeof(MainLayout))]
public class InvestigationSpinner : ComponentBase, IDisposable
{
    #region Public Methods

    public void Dispose()
    {
        ViewModel.PropertyChanged -= _onPropertyChanged;
        ViewModel.Dispose();
    }

    #endregion

    #region Protected Methods

    protected override Task OnInitializedAsync()
    {
        // The handler is kept in a field so that Dispose can remove the same delegate instance.
        ViewModel.PropertyChanged += _onPropertyChanged = async (_, _) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        ViewModel.Init();
        
        return base.OnInitializedAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::Syncfusion.Blazor.Spinner.SfSpinner>(0);
        __builder.AddComponentParameter(1, "Size", "60");
        // The spinner shows while IsLoading is true and hides when it is false.
        __builder.AddComponentParameter(2, "Visible", ViewModel.IsLoading);
        __builder.AddComponentParameter(3, "CssClass", "e-spin-overlay comet-spinner");
        __builder.CloseComponent();
    }

    #endregion

    #region Private Fields

    private PropertyChangedEventHandler _onPropertyChanged;

    #endregion

    #region Private Properties

    [Inject]
    private InvestigationSpinnerViewModel ViewModel { get; set; }

    #endregion
}
