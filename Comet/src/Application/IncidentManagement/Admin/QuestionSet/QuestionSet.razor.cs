/*
 * Blazor page that starts its injected view model with the route's question set id, re-renders
 * whenever the view model reports a property change, and disposes the view model with the page.
 */
using Comet.Blazor.Common.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.IncidentManagement.Admin.QuestionSet;

[Route("/incidentmanagement/admin/questionset/create")]
[Route("/incidentmanagement/admin/questionset/{QuestionSetId:guid}")]
[HasIncidentManagementPermissions]
[Layout(typeof(AdminLayout))]
public partial class QuestionSet : ComponentBase, IDisposable
{
    [Parameter]
    public Guid QuestionSetId { get; set; }

    [Inject]
    private QuestionSetViewModel ViewModel { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        // Subscribed before Init so changes made during initialization re-render too; InvokeAsync
        // runs StateHasChanged on the renderer's dispatcher.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

        // On the create route no id is bound, so Init receives Guid.Empty.
        await ViewModel.Init(QuestionSetId);
    }

    public void Dispose()
    {
        ViewModel.Dispose();
    }
}
