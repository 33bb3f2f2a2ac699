/*
 * Admin-only page, routed at two paths, that initialises an injected view model asynchronously and
 * re-renders on each of its property-change notifications.
 */
using Comet.Common;
using Comet.Common.Permissions;
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.Admin.ScoringSystem;

[Route("/assured/admin/scoringsets")]
[Route("/admin/scoringsets")]
[HasPermission(AssuredPermissions.Admin)]
[Layout(typeof(AdminLayout))]
public partial class ScoringSets : ComponentBase
{
    [Inject]
    private ScoringSetViewModel ViewModel { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        // Subscribed before awaiting InitAsync so that changes made while loading are rendered.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync();
    }
}
