/*
 * Modal component that binds its injected view model to the dialog reference supplied by whoever
 * opened the modal, and re-renders whenever the view model reports a property change.
 */
using Comet.Resources.Security.ResetPassword;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Comet.Resources.Common;
using Comet.DialogSystem;

namespace Comet.Security.ResetPassword;

public partial class ResetPasswordModal : ComponentBase
{
    [Parameter] public ModalDialogReference ModalDialogReference { get; set; }
    [Inject] private ResetPasswordModalViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        // InvokeAsync runs StateHasChanged on the renderer's context, because change events may
        // arrive from other threads.
        ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);

        // Subscription happens before Init, so changes raised during Init also trigger a
        // re-render.
        ViewModel.Init(ModalDialogReference);
    }
}
