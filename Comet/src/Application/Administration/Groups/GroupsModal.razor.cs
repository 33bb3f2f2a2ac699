/*
 * Hosts a dialog for one group. On initialization it passes the group id and dialog reference to
 * its view model, and it re-renders whenever the view model raises PropertyChanged.
 */
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Inputs;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Comet.Application.Administration.Groups;

[Layout(typeof(MainLayout))]
public partial class GroupsModal
{
    [Inject] private GroupsModalViewModel ViewModel { get; set; } = default!;

    [Parameter] public ModalDialogReference ModalDialogReference { get; set; }
    /// <summary>
    /// The view model reads this only once, at initialization, so a later change to GroupId does
    /// not reload it.
    /// </summary>
    [Parameter] public Guid GroupId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (_, _) => await InvokeAsync(StateHasChanged);

        await ViewModel.InitAsync(GroupId, ModalDialogReference);
    }
}
