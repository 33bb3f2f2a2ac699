/*
 * Code-behind for the create-action dialog: it takes the case id and dialog reference as
 * parameters, re-renders on any view-model property change, then initialises the view model with
 * both.
 */
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.IncidentManagement.CreateCaseActionModal;

[Layout(typeof(MainLayout))]
public partial class CreateCaseActionDialog
{
    [Parameter]
    public Guid CaseId { get; set; }

    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; } 

    protected override async Task OnInitializedAsync()
    {
        // Hooked up before InitAsync, so the changes to Users and IsInitialised during
        // initialisation trigger a render.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync(ModalDialogReference, CaseId);
    }
}
