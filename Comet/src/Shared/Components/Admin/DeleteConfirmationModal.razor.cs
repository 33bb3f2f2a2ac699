/*
 * Parameters for a delete-confirmation dialog, which the markup presumably shows when Visible is
 * true. Both answer handlers report through the one ConfirmationChanged callback, true for confirm
 * and false for cancel.
 */
namespace Comet.Shared.Components.Admin;

using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

public partial class DeleteConfirmationModal
{
    [Parameter] public bool Visible { get; set; }
    [Parameter] public string ItemName { get; set; } = default!;
    [Parameter] public string ItemType { get; set; } = default!;
    [Parameter] public string? AdditionalContent { get; set; }
    /// <summary>
    /// The parent gets true or false here and decides what to delete or close.
    /// </summary>
    [Parameter] public EventCallback<bool> ConfirmationChanged { get; set; }

    private async Task OnConfirmationChangeTrue()
    {
        await ConfirmationChanged.InvokeAsync(true);
    }

    private async Task OnConfirmationChangeFalse()
    {
        await ConfirmationChanged.InvokeAsync(false);
    }
}
