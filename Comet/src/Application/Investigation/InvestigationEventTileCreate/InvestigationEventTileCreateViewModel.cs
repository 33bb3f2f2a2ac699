using System;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.ViewModels;
using Comet.Model.InvestigationEvent;
using Comet.Services.Interface;
using Microsoft.JSInterop;

namespace Comet.Application.Investigation.InvestigationEventTileCreate;

/// <summary>
/// View model behind the inline event tile creator; it turns the typed description into a new
/// investigation event for the investigation given by ParentId.
/// </summary>
public class
    InvestigationEventTileCreateViewModel : InvestigationEventTileCreateViewModelBase
{
    #region Private Properties

    private readonly IInvestigationEventUiService investigationEventUiService;
    private readonly IJSRuntime jsRuntime;
    private bool ignoreFocusOutTrigger;

    #endregion

    #region Construction and Destruction

    public InvestigationEventTileCreateViewModel(IInvestigationStateUiService investigationStateUiService,
        IInvestigationEventUiService investigationEventUiService,
        IJSRuntime jsRuntime)
        : base(investigationStateUiService)
    {
        this.investigationEventUiService = investigationEventUiService;
        this.jsRuntime = jsRuntime;
    }

    #endregion

    #region View Model Properties

    public string InputId => "input-new-event";

    /// <summary>
    /// Maximum description length; CharsLeft is reset to this value once an event has been created.
    /// </summary>
    protected override int Limit => 75;

    #endregion

    #region Methods and Functions

    public async Task Save(bool isTriggeredByEnterKey = false)
    {
        // If not triggered by Enter key but the flag is set - ignore the update, cause the focus out event was triggered by Enter key, and we don't need 2 create calls at same time.
        if (!isTriggeredByEnterKey && ignoreFocusOutTrigger)
        {
            ignoreFocusOutTrigger = false;
            return;
        }

        // If the operation is triggered by enter key, put the flag.
        ignoreFocusOutTrigger = isTriggeredByEnterKey;

        // The input closes on every accepted save, so an empty or whitespace description simply
        // dismisses it and creates nothing.
        IsAddingNew = false;
        if (string.IsNullOrWhiteSpace(Description))
        {
            return;
        }

        var model = new InvestigationEventCreateModel
        {
            InvestigationId = ParentId,
            Description = Description
        };

        // The scroll call needs the returned id, so it only runs after creation has completed.
        var newModel = await investigationEventUiService.CreateAsync(model);

        await jsRuntime.InvokeVoidAsync("scrollToSidGridTile", newModel.InvestigationEventId);

        // Clearing the text and counter happens last, so a failed create or scroll leaves the
        // typed description in place.
        Description = null;
        CharsLeft = Limit;
    }

    #endregion
}
