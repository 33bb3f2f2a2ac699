/*
 * Blazor code-behind that loads the injected view model for CaseId, rerenders on each of its
 * PropertyChanged events, and hides the two button tooltips while their buttons are enabled.
 * Disposing the component also disposes the view model.
 */
using System;
using System.Threading.Tasks;
using Comet.Application.IncidentManagement.Workflow.Step4;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.IncidentManagement.Workflow.Step4;

public partial class CaseReviewAndClose : IDisposable
{
    [Inject]
    private CaseReviewAndCloseViewModel ViewModel { get; set; }

    [Parameter]
    public Guid CaseId { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        // The handler is attached before InitAsync so changes raised during loading also rerender.
        // InvokeAsync runs StateHasChanged on the component's dispatcher, since the event may fire
        // from another thread.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };
        
        await ViewModel.InitAsync(CaseId);
    }

    private void OnInvestigationButtonTooltipOpen(TooltipEventArgs args)
    {
        // Cancelling here means the tooltip only shows while the button is disabled.
        if (ViewModel.EnableSendForInvestigationButton)
        {
            args.Cancel = true;
        }
    }

    private void OnCloseCaseButtonTooltipOpen(TooltipEventArgs args)
    {
        if (ViewModel.EnableCloseCaseButton)
        {
            args.Cancel = true;
        }
    }

    public void Dispose()
    {
        ViewModel?.Dispose();
    }
}
