using Comet.Blazor.Common.Common;
using Comet.Common.Constants;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.IncidentManagement.Workflow.Step1;

/// <summary>
/// The parent page for the case details, this page is responsible for updating view model
/// </summary>
[HasIncidentManagementPermissions]
[Layout(typeof(CaseLayout))]
[Route("/incidentmanagement/case/details/{CaseId:guid}")]
public partial class CaseDetails: IDisposable
{
    /// <summary>
    /// The CaseId that is passed as part of the URI that we are loading
    /// </summary>
    [Parameter]
    public Guid CaseId { get; set; }
    
    [Inject]
    private CaseDetailsViewModel ViewModel { get; set; }
    
    /// <summary>
    /// Load the View Model
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // The view model can raise PropertyChanged off the renderer's sync context, so the
        // re-render is marshalled through InvokeAsync; the discard means a failed render is not
        // awaited here.
        ViewModel.PropertyChanged += (sender, e) => { _ = InvokeAsync(StateHasChanged); };
        await ViewModel.InitAsync(CaseId);
    }

    /// <summary>
    /// Dispose View Model
    /// </summary>
    public void Dispose()
    {
        // The injected view model is disposed with the page.
        ViewModel?.Dispose();
    }
}
