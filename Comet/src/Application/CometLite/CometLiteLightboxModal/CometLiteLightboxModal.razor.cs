/*
 * Code-behind for the lightbox modal. When the component initialises, it hands its dialog
 * reference and edit flag to the injected view model, which needs both before it can close or
 * save.
 */
using System.Threading.Tasks;
using Comet.Shared;
using Comet.Shared.Abstractions;

using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using Comet.Model;

namespace Comet.Application.CometLite.CometLiteLightboxModal;

public partial class CometLiteLightboxModal
{
    [Inject]
    private CometLiteLightboxModalViewModel ViewModel { get; set; }
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter]
    public bool IsEdit { get; set; }

    protected override async Task OnInitializedAsync()
    {
        ViewModel.Init(ModalDialogReference, IsEdit);
        await base.OnInitializedAsync();  
    }
}
