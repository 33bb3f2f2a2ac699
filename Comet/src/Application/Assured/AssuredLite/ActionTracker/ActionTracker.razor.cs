/*
 * Hosts the action tracker page for one investigation. It hands the route's investigation id to
 * the injected view model and re-renders whenever that view model raises PropertyChanged. It
 * renders only a container div holding the shared ActionTrackerTable, which gets the same id.
 */
using Comet.Common;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Comet.Application.CometLite.ActionTracker;

namespace Comet.Application.Assured.AssuredLite.ActionTracker;

[HasAssuredPermissions]
[Route("/assured-lite-action-tracker/{InvestigationId:guid}")]
[Layout(typeof(AssuredLiteLayout))]
public class ActionTracker : ComponentBase
{
    [Parameter]
    public Guid InvestigationId { get; set; }

    [Inject]
    private ActionTrackerLiteViewModel ViewModel { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        // The handler is attached before InitAsync, so changes raised while initialising already
        // cause a re-render. InvokeAsync runs StateHasChanged on the component's dispatcher, since
        // the event may come from another thread.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync(InvestigationId);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-12 action-tracker-container");
        builder.OpenComponent<Comet.Application.Investigation.ActionTrackerTable.ActionTrackerTable>(2);
        builder.AddComponentParameter(3, "InvestigationId", InvestigationId);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
