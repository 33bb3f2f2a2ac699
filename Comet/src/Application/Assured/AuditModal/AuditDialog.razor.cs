/*
 * Opens an audit dialog. It passes the audit id and dialog reference to an injected view model,
 * re-renders on each view-model property change, and disposes the view model with the component.
 */
using Comet.DialogSystem;
using Comet.Helpers;
using Comet.Model;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Notifications;

namespace Comet.Application.Assured.AuditModal;

[Layout(typeof(MainLayout))]
public partial class AuditDialog : ComponentBase, IDisposable
{
    [Parameter] public ModalDialogReference ModalDialogReference { get; set; } = null!;
    [Parameter] public Guid AuditId { get; set; }

    [Inject] private AuditDialogViewModel ViewModel { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        // StateHasChanged runs through InvokeAsync on the renderer's dispatcher, so a change
        // raised on any thread can re-render.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        // Subscribing first means changes raised during initialization also re-render.
        await ViewModel.InitAsync(AuditId, ModalDialogReference);
    }

    public void Dispose()
    {
        ViewModel?.Dispose();
    }
}
