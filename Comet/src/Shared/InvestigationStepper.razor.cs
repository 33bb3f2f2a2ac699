/*
 * Shows a stepper built from an injected view model's links, passes step clicks to that view
 * model, and re-renders whenever the view model reports a property change.
 */
using System;
using Comet.Application.ViewModels;
using Comet.Helpers;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared;

public class InvestigationStepper : ComponentBase, IDisposable
{
    [Inject] private InvestigationStepperViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Components.Stepper>(0);
        __builder.AddComponentParameter(1, "Links", ViewModel.Links);
        __builder.AddComponentParameter(2, "OnStepClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<StepperLink>(this, new System.Func<StepperLink, System.Threading.Tasks.Task>(ViewModel.DisableEvidenceModeIfLeavingSidGrid)));
        __builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // The handler is attached before Init so that changes raised during Init already cause a
        // re-render; InvokeAsync moves StateHasChanged onto the renderer's context in case the
        // event fires from elsewhere.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        ViewModel.Init();
    }

    public void Dispose()
    {
        ViewModel.Dispose();
    }
}
