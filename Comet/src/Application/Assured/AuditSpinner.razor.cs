/*
 * Shows an overlay spinner whose visibility follows the injected view model's IsLoading flag. The
 * component initialises the view model once and re-renders on every PropertyChanged, so whatever
 * updates IsLoading decides when the overlay appears and disappears.
 */
using Comet.Model.NotepadRootMap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Spinner;
using System;
using Comet.Shared;

namespace Comet.Application.Assured
{
    [Layout(typeof(MainLayout))]
    public class AuditSpinner : ComponentBase
    {
        [Inject] private AuditSpinnerViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            ViewModel.Init();

            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfSpinner>(0);
            builder.AddComponentParameter(1, "Size", "60");
            // Read on every render; this component never sets the flag itself.
            builder.AddComponentParameter(2, "Visible", ViewModel.IsLoading);
            builder.AddComponentParameter(3, "CssClass", "e-spin-overlay comet-spinner");
            builder.CloseComponent();
        }
    }
}
