/*
 * View model for the inline input that adds a new event-data entry under a parent event. Save
 * builds a create model from Description and ParentId, sends it to the UI service, then calls
 * JavaScript to scroll to the new tile. A flag stops the focus-out that follows an Enter press
 * from saving a second time.
 */
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.ViewModels;
using Comet.Model.InvestigationEventData;
using Comet.Services.Interface;
using Microsoft.JSInterop;

namespace Comet.Application.Investigation.InvestigationEventDataTileCreate
{
    public class InvestigationEventDataTileCreateViewModel : InvestigationEventTileCreateViewModelBase
    {
        private readonly IInvestigationEventDataUiService investigationEventDataUiService;
        private readonly IJSRuntime jsRuntime;
        /// <summary>
        /// Set when Save is run by Enter, so that the next focus-out call is swallowed once.
        /// </summary>
        private bool ignoreFocusOutTrigger;

        public InvestigationEventDataTileCreateViewModel(IInvestigationStateUiService investigationStateUiService, IInvestigationEventDataUiService investigationEventDataUiService, IJSRuntime jsRuntime)
            : base(investigationStateUiService)
        {
            this.investigationEventDataUiService = investigationEventDataUiService;
            this.jsRuntime = jsRuntime;
        }

        /// <summary>
        /// ParentId is part of the id, so the input under each parent gets its own element id.
        /// </summary>
        public string InputId => $"input-new-event-data-{ParentId}";

        protected override int Limit => 135;

        public async Task Save(bool isTriggeredByEnterKey = false)
        {
            // focus out event is triggered after enter
            if (!isTriggeredByEnterKey && ignoreFocusOutTrigger)
            {
                ignoreFocusOutTrigger = false;
                return;
            }

            ignoreFocusOutTrigger = isTriggeredByEnterKey;
            // Adding mode is cleared before the whitespace check, so empty input still closes the
            // input without creating an entry.
            IsAddingNew = false;
            if (string.IsNullOrWhiteSpace(Description))
                return;

            var model = new InvestigationEventDataCreateModel()
            {
                InvestigationEventId = ParentId,
                Description = Description
            };
            // The scroll uses the id returned by the service, so it only runs after creation
            // completes.
            var item = await investigationEventDataUiService.CreateAsync(model);

            // scroll to new sid grid tile
            await jsRuntime.InvokeVoidAsync("scrollToSidGridTile", item.InvestigationEventDataId);
        }
    }
}
