/*
 * Applies edits to event data in an investigation. Each change goes first to the event data REST
 * service, and only a non-null server result is pushed into the shared investigation state. Save
 * and create remove newline characters from the description before sending. Reordering writes
 * items one at a time and then hands the saved set to the state in one call. Delete moves the
 * selection before asking the server to remove the item, and reads pass straight through to the
 * REST service.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.InvestigationEventData;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;

namespace Comet.Services
{
    public class InvestigationEventDataUiService : IInvestigationEventDataUiService
    {
        private readonly IInvestigationEventDataRestService
            investigationEventDataRestService;

        private readonly IInvestigationStateUiService investigationStateUiService;

        public InvestigationEventDataUiService(
            IInvestigationEventDataRestService investigationEventDataRestService,
            IInvestigationStateUiService investigationStateUiService)
        {
            this.investigationEventDataRestService = investigationEventDataRestService;
            this.investigationStateUiService = investigationStateUiService;
        }

        public async Task<bool> SaveAsync(InvestigationEventDataModel eventDataModel)
        {
            // Only "\n" is removed, so "a\r\nb" becomes "a\rb". A null Description throws
            // NullReferenceException before any request is sent.
            eventDataModel.Description =
                eventDataModel.Description.Replace("\n", "");

            InvestigationEventDataModel model =
                await this.investigationEventDataRestService.PutAsync(
                    eventDataModel.InvestigationEventDataId, eventDataModel);

            // A null result marks a failed PUT: the state is left untouched and the method returns
            // false.
            if (model != null)
            {
                this.investigationStateUiService.UpdateEventData(model);

                return true;
            }

            return false;
        }

        public async Task UpdateOrderAsync(Guid investigationEventId,
            List<InvestigationEventDataModel> reorderedData)
        {
            List<InvestigationEventDataModel> updatedDatas = new List<InvestigationEventDataModel>();

            foreach (InvestigationEventDataModel dataModel in reorderedData)
            {
                // Each item is assigned to the target event before its PUT. This also changes the
                // caller's objects, and it lets a reordered list move items into the given event.
                dataModel.InvestigationEventId = investigationEventId;
                // Requests run one after another in list order, each awaited before the next, not
                // in parallel.
                InvestigationEventDataModel updatedData =
                    await this.investigationEventDataRestService.PutOrderAsync(
                        dataModel.InvestigationEventDataId, dataModel);

                // A failed put gives null; only items the server saved are added to the list.
                if (updatedData == null)
                {
                    continue;
                }

                if (dataModel.EvidenceIds != null)
                {
                    // When the caller's evidence ids are non-null they overwrite those in the
                    // server reply. A null list keeps the server's value.
                    updatedData.EvidenceIds = dataModel.EvidenceIds;
                }

                updatedDatas.Add(updatedData);
            }

            // This runs even if every PUT failed, in which case the state receives an empty list
            // for this event.
            this.investigationStateUiService.UpdateEventDataOrder(
                investigationEventId, updatedDatas);
        }

        public Task<InvestigationEventDataModel> GetAsync(Guid investigationEventDataId)
        {
            return this.investigationEventDataRestService
                .GetByIdAsync(investigationEventDataId);
        }

        public async Task<InvestigationEventDataModel> CreateAsync(
            InvestigationEventDataCreateModel eventDataModel)
        {
            eventDataModel.Description =
                eventDataModel.Description.Replace("\n", "");

            InvestigationEventDataModel model =
                await this.investigationEventDataRestService.PostAsync(
                    eventDataModel);

            if (model != null)
            {
                this.investigationStateUiService.AddEventData(model);
            }

            return model;
        }

        public async Task DeleteAsync(Guid investigationEventDataId)
        {
            // The selection moves before the delete is attempted and is not restored if the server
            // does not delete.
            this.investigationStateUiService
                .SetSelectedEventToCurrentColumn(
                    investigationEventDataId);

            bool isDeleted =
                await this.investigationEventDataRestService.DeleteAsync(
                    investigationEventDataId);

            // The item leaves local state only once the server reports it deleted.
            if (isDeleted)
            {
                this.investigationStateUiService.RemoveEventData(
                    investigationEventDataId);
            }
        }
    }
}
