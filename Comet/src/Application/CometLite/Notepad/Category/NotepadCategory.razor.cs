/*
 * Blazor component that passes its root map list and event id to an injected view model, then
 * re-renders whenever that view model raises a property change.
 */
using Comet.Application.CometLite.Models;
using Comet.Application.CometLite.Notepad.RootMapRow;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.CometLite.Notepad.Category;

[Layout(typeof(MainLayout))]
public partial class NotepadCategory : IDisposable
{
    [Parameter]
    public List<Model.NotepadRootMap.NotepadRootMapModel> NotepadRootMaps { get; set; }

    [Parameter]
    public Guid EventId { get; set; }

    [Parameter]
    public bool IsEdit { get; set; }

    [Inject]
    private NotepadCategoryViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // SUBSCRIBE TO PROPERTY STATE CHANGES
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

        ViewModel.SetState(NotepadRootMaps, EventId);

        await base.OnInitializedAsync();
    }

    protected override async Task OnParametersSetAsync()
    {
        // Runs on every parameter update, so the view model follows a new list or event id from
        // the parent; a null list becomes an empty one there.
        ViewModel.SetState(NotepadRootMaps, EventId);

        await base.OnParametersSetAsync();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }

}
