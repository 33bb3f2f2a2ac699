/*
 * Blazor code-behind for a modal that hands its work to an injected view model. On initialization
 * it subscribes to the view model's property changes so the component re-renders, then initializes
 * the view model with the dialog reference and action entity id. Disposing the component disposes
 * the view model.
 */
using Comet.Common.Constants;
using Comet.Helpers;
using Comet.Model.AuditLog;
using Comet.Model.Models.Action;
using Comet.Shared;
using Comet.Shared.Components.Uploader;
using Comet.Shared.Components.Uploader.CometUploader;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Spinner;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.Action;

[Layout(typeof(MainLayout))]
public partial class ActionModal : ComponentBase, IDisposable
{
    [Parameter] public DialogSystem.ModalDialogReference ModalDialogReference { get; set; }

    [Parameter] public Guid ActionEntityId { get; set; }

    /// <inheritdoc />
    protected override async Task OnInitializedAsync()
    {
        // Subscribed before InitAsync so changes raised during initialization also trigger a
        // re-render.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            // InvokeAsync runs StateHasChanged on the renderer's synchronization context, because
            // the event may fire on another thread.
            await InvokeAsync(StateHasChanged);
        };
        await ViewModel.InitAsync(ModalDialogReference, ActionEntityId);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        ViewModel?.Dispose();
    }

    #region Injections

    [Inject] private ActionModalViewModel ViewModel { get; set; }

    #endregion
}
