/*
 * A page at /releasenotes that needs an authorized user and uses AdminLayout. It renders again
 * whenever its view model reports a property change, then starts the view model's asynchronous
 * load.
 */
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;

namespace Comet.Shared.ReleaseNotes;

[Route("/releasenotes")]
[Authorize]
[Layout(typeof(AdminLayout))]
public partial class ReleaseNotes: ComponentBase
{
    [Inject]
    private ReleaseNotesViewModel ViewModel { get; set; }

    private SfGrid<Model.Models.ReleaseNote.ReleaseNoteModel> tableGrid;

    protected override async Task OnInitializedAsync()
    {
        // The subscription is made before InitAsync is awaited, so property changes raised while
        // loading already trigger a render.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync();
    }

}
