/*
 * Renders one notepad root map row from its injected view model. OnInitialized hooks the view
 * model's PropertyChanged to re-render and starts the view model with EventId. Every parameter set
 * then pushes RootMap and EventId into it.
 */
using Comet.Model.NotepadRootMap;
using Comet.Shared;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.Notepad.RootMapRow;

[Layout(typeof(MainLayout))]
public partial class AssuredLiteNotepadRootMapRow : IDisposable
{
    [Parameter]
    public NotepadRootMapModel RootMap { get; set; }

    [Parameter]
    public Guid EventId { get; set; }

    [Parameter]
    public bool IsEdit { get; set; }

    [Inject]
    private AssuredLiteNotepadRootMapRowViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        // Changes can come from view model callbacks such as the finding subscription, so the
        // re-render is queued through InvokeAsync on the component's dispatcher.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };
        // Init runs before OnParametersSetAsync, so the finding subscription is in place before
        // SetState reads CurrentFinding.
        ViewModel.Init(EventId);
        base.OnInitialized();
    }

    protected override async Task OnParametersSetAsync()
    {
        // Runs on every parameter change, reloading the row text, audit note and quick note state
        // for the new RootMap and EventId.
        await ViewModel.SetState(RootMap, EventId);
        base.OnParametersSet();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }
}
