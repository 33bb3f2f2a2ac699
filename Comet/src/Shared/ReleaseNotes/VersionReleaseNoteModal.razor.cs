/*
 * A modal dialog body that gets its dialog reference and a release note as parameters. It hands
 * the note to its view model once and renders again when the view model reports changes.
 */
using Comet.DialogSystem;
using Comet.Model.Models.ReleaseNote;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Shared.ReleaseNotes;

public partial class VersionReleaseNoteModal:ComponentBase
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter]
    public ReleaseNoteModel ReleaseNote { get; set; }

    [Inject]
    private VersionReleaseNoteModalViewModel ViewModel { get; set; }
    
    protected override void OnInitialized()
    {
        // The InvokeAsync task is not awaited, so the handler returns without waiting for the
        // render.
        ViewModel.PropertyChanged += (sender, e) =>
        {
            InvokeAsync(StateHasChanged);
        };

        // Init runs only in OnInitialized, so a later change to the ReleaseNote parameter is not
        // passed on to the view model.
        ViewModel.Init(ReleaseNote);
    }
}
