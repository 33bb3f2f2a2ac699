/*
 * Shows a tag modal by injecting its view model, re-rendering whenever a view-model property
 * changes, and initialising it with the dialog reference and tag id.
 */
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Administration.Tags.TagModal;

[Layout(typeof(MainLayout))]
public partial class TagModal
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter]
    public Guid TagId { get; set; }

    [Inject]
    private TagModalViewModel ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Attached before InitAsync so changes made during initialisation also re-render.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        await ViewModel.InitAsync(ModalDialogReference, TagId);
    }
}
