/*
 * Opens a modal for a selected action row and, when the editable modal reports a change, awaits
 * the parent's callback and then asks the view to refresh. The parent supplies that callback
 * through SetParameters.
 */
using Comet.Model.Action;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Components.ActionsTable;

public class ActionsTableViewModel : ViewModelBase
{
    private readonly ICometModalUiService cometModalUiService;
    private EventCallback<ActionTableRowModel> actionUpdated;

    public ActionsTableViewModel(ICometModalUiService cometModalUiService)
    {
        this.cometModalUiService = cometModalUiService;
    }

    public async Task SelectAction(ActionTableRowModel action)
    {
        // Rows with Status "CMP" open read-only and never raise actionUpdated.
        if (action.Status == "CMP")
        {
            await cometModalUiService.ShowActionReadOnlyModal(action.ActionEntityId);
        }
        else
        {
            if (await cometModalUiService.ShowActionModal(action.ActionEntityId))
            {
                await actionUpdated.InvokeAsync(action);
                // The refresh runs only when the modal returned true, and only after the parent's
                // callback has completed.
                OnPropertyChanged(string.Empty);
            }
        }
    }

    public void SetParameters(EventCallback<ActionTableRowModel> actionUpdated)
    {
        this.actionUpdated = actionUpdated;
    }
}
