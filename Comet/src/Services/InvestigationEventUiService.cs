/*
 * Applies edits to investigation events. Each create, save, reorder, delete or insert goes to the
 * event REST service, and a non-null server result is then mirrored into the shared investigation
 * state. Saving also refetches the whole investigation afterwards. Reordering sends one request
 * per event in list order and passes the saved set to the state at once. Inserting places the new
 * event beside a target event and selects it.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.InvestigationEvent;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;

namespace Comet.Services
{
    public class InvestigationEventUiService : IInvestigationEventUiService
    {
        private readonly IInvestigationEventRestService
            investigationEventRestService;

        private readonly IInvestigationStateUiService investigationStateUiService;

        public InvestigationEventUiService(
            IInvestigationEventRestService investigationEventRestService,
            IInvestigationStateUiService investigationStateUiService)
        {
            this.investigationEventRestService
                = investigationEventRestService;

            this.investigationStateUiService = investigationStateUiService;
        }

        public async Task<bool> SaveAsync(InvestigationEventModel eventModel)
        {
            // Only "\n" characters are removed from the description. A null description throws
            // before the request is sent.
            eventModel.Description =
                eventModel.Description.Replace("\n", "");

            InvestigationEventModel updatedEvent =
                await this.investigationEventRestService.PutAsync(
                    eventModel.InvestigationEventId, eventModel);

            if (updatedEvent != null)
            {
                // The state is first updated with the server's copy, and then the whole
                // investigation is refetched, so a save costs a second round trip.
                this.investigationStateUiService.UpdateEvent(updatedEvent);
                await this.investigationStateUiService
                    .RefreshInvestigationAsync();
                return true;
            }

            return false;
        }

        public async Task UpdateOrderAsync(
            List<InvestigationEventModel> eventModels)
        {
            List<InvestigationEventModel> updatedEvents =
                new List<InvestigationEventModel>();

            foreach (InvestigationEventModel eventModel in eventModels)
            {
                // Each event is sent on its own and awaited before the next one, so requests
                // follow list order. A null reply skips that event.
                InvestigationEventModel updatedEvent =
                    await this.investigationEventRestService.PutOrderAsync(
                        eventModel.InvestigationEventId, eventModel);

                if (updatedEvent == null)
                {
                    continue;
                }

                if (eventModel.EvidenceIds != null)
                {
                    // When the caller's evidence ids are non-null they replace those in the server
                    // reply. A null list leaves the reply's value in place.
                    updatedEvent.EvidenceIds = eventModel.EvidenceIds;
                }

                updatedEvents.Add(updatedEvent);
            }

            // Receives only the events the server accepted. If every request failed, this is an
            // empty list.
            this.investigationStateUiService.UpdateEvents(
                updatedEvents);
        }

        public async Task<InvestigationEventModel> CreateAsync(
            InvestigationEventCreateModel eventModel)
        {
            eventModel.Description =
                eventModel.Description.Replace("\n", "");

            InvestigationEventModel newEvent =
                await this.investigationEventRestService.PostAsync(
                    eventModel);

            if (newEvent != null)
            {
                this.investigationStateUiService.AddEvent(newEvent);
            }

            return newEvent;
        }

        public Task<InvestigationEventModel> GetAsync(Guid investigationEventId)
        {
            return this.investigationEventRestService.GetByIdAsync(
                investigationEventId);
        }

        public async Task DeleteAsync(Guid investigationEventId)
        {
            // The selection moves to the previous tile before the delete and stays there even if
            // the server does not delete.
            this.investigationStateUiService
                .SetSelectedEventToPreviousTile(investigationEventId);

            bool isDeleted =
                await this.investigationEventRestService.DeleteAsync(
                    investigationEventId);

            if (isDeleted)
            {
                this.investigationStateUiService.RemoveEvent(investigationEventId);
            }
        }

        public async Task<InvestigationEventModel>
            InsertAsync(Guid targetInvestigationEventId,
                InvestigationEventCreateModel eventModel,
                bool insertLeft = false)
        {
            // The description is sent as given, without the newline removal that CreateAsync
            // applies.
            InvestigationEventModel newEvent =
                await this.investigationEventRestService.InsertAsync(
                    targetInvestigationEventId, eventModel, insertLeft);

            if (newEvent != null)
            {
                // The same target id and insertLeft flag go to both the server and the local
                // state, so both place the event on the same side of the target. True puts it on
                // the left.
                this.investigationStateUiService.InsertEvent(newEvent,
                    targetInvestigationEventId,
                    insertLeft);

                // The new event is selected only on success. On failure the method returns null
                // and neither the state nor the selection changes.
                this.investigationStateUiService.SetSelectedEvent(newEvent);
            }

            return newEvent;
        }
    }
}
