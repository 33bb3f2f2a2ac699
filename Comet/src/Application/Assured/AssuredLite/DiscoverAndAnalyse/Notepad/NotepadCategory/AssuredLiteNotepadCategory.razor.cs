/*
 * Renders one notepad root map row per root map held by its view model. Each row receives the view
 * model's event id and this component's IsEdit flag. The incoming root map list and event id are
 * pushed into the view model through SetState, both at initialisation and on every parameter
 * update. View model changes trigger a re-render.
 */
using Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.Notepad.RootMapRow;
using Comet.Model.NotepadRootMap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.Notepad.NotepadCategory;

[Layout(typeof(Shared.MainLayout))]
public class AssuredLiteNotepadCategory : ComponentBase, IDisposable
{
    [Parameter] public List<NotepadRootMapModel> NotepadRootMaps { get; set; }
    [Parameter] public Guid EventId{ get; set; }
    [Parameter] public bool IsEdit { get; set; }

    [Inject] private AssuredLiteNotepadCategoryViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!ViewModel.HasRootMaps)
        {
            return;
        }

        // Each iteration reuses sequences 0 to 5 and sets no key, so rows are matched to the
        // previous render by position.
        foreach (var rootMap in ViewModel.CurrentNotepadRootMaps)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mt-3");
            builder.OpenComponent<AssuredLiteNotepadRootMapRow>(2);
            builder.AddAttribute(3, "RootMap", rootMap);
            builder.AddAttribute(4, "EventId", ViewModel.EventId);
            builder.AddAttribute(5, "IsEdit", IsEdit);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };

        // Blazor calls OnParametersSetAsync right after OnInitializedAsync on the first render, so
        // SetState runs twice with the same values at startup.
        ViewModel.SetState(NotepadRootMaps, EventId);

        await base.OnInitializedAsync();
    }

    protected override async Task OnParametersSetAsync()
    {
        ViewModel.SetState(NotepadRootMaps, EventId);

        await base.OnParametersSetAsync();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);

        ViewModel.Dispose();
    }
}
