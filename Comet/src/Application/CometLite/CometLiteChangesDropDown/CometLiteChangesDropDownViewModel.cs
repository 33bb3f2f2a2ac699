/*
 * Keeps two lists from the injected change UI service, the changes offered for selection and the
 * changes already recorded for the investigation, and turns a picked change into an event
 * assignment. Init subscribes to both observables and stores the investigation and event ids but
 * starts no load, so both lists stay null until the service emits. Each emission replaces its list
 * and marks again the offered changes that are already recorded. AddChange and
 * ConvertChangeModelToUpdateModel use the stored ids, so Init must run first.
 */
using System.Reactive.Disposables;
using Comet.Model.InvestigationChange;
using Comet.Model.Models.Change;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.CometLiteChangesDropDown
{
    public class CometLiteChangesDropDownViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationChangeUiService investigationChangeUiService;
        private Guid investigationId;
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        private List<InvestigationChangeModel> changes;
        private List<InvestigationChangeModel> investigationChanges;
        private Guid eventId;


        /// <summary>
        /// The dropdown writes its selected id into this model's InvestigationChangeId.
        /// </summary>
        public ChangeSelectionModel ChangeSelectionModel { get; set; } = new();


        public List<InvestigationChangeModel> Changes
        {
            get => changes;
            set
            {
                SetValue(ref changes, value);
            }
        }

        public List<InvestigationChangeModel> InvestigationChanges
        {
            get => investigationChanges;
            set
            {
                SetValue(ref investigationChanges, value);
            }
        }

        public CometLiteChangesDropDownViewModel(IInvestigationChangeUiService investigationChangeUiService)
        {
            this.investigationChangeUiService = investigationChangeUiService;
        }

        public void Init(Guid investigationId, Guid eventId)
        {
            this.subscriptionSink.Add(investigationChangeUiService.EssentialsChanges.Subscribe(OnNextEssentialsChanges));

            this.subscriptionSink.Add(investigationChangeUiService.InvestigationChanges.Subscribe(OnNextInvestigationChanges));

            this.investigationId = investigationId;

            this.eventId = eventId;
        }


        public void OnNextEssentialsChanges(List<InvestigationChangeModel> incomingEssentialChanges)
        {
            Changes = incomingEssentialChanges;
            CheckIfChangesAreAlreadyAssigned();
        }

        public void OnNextInvestigationChanges(List<InvestigationChangeModel> incomingInvestigationChanges)
        {
            InvestigationChanges = incomingInvestigationChanges;
            CheckIfChangesAreAlreadyAssigned();
        }


        public async Task AddChange(InvestigationChangeModel change)
        {
            // A change already recorded is not created again; it is only assigned to this event.
            var recordedChange = InvestigationChanges?.Find(x => x.ChangeId == change.ChangeId);
            // A null InvestigationChanges list also leads here, so before the recorded list
            // arrives every pick creates a new investigation change. Example: picking ChangeId A
            // when the recorded list holds A with InvestigationChangeId R skips creation and
            // assigns R to the stored event.
            if (recordedChange == null)
            {
                var changeUpdate = ConvertChangeModelToUpdateModel(change);

                var investigationChange = await investigationChangeUiService.CreateInvestigationChangeAsync(changeUpdate);

                // When creation returns null, no assignment is attempted.
                if (investigationChange != null)
                    await investigationChangeUiService.CreateEventChangeAssignmentAsync(eventId,
                        investigationChange.InvestigationChangeId);
            }
            else
                await investigationChangeUiService.CreateEventChangeAssignmentAsync(eventId,
                    recordedChange.InvestigationChangeId);
        }

        /// <summary>
        /// Copies the picked change's fields into an update model tied to the investigation id
        /// stored by Init.
        /// </summary>
        public InvestigationChangeUpdateModel ConvertChangeModelToUpdateModel(InvestigationChangeModel change)
        {
            var changeUpdate = new InvestigationChangeUpdateModel
            {
                InvestigationId = investigationId,
                Change = change.Change,
                ChangeId = change.ChangeId,
                Description = change.Description,
                Category = change.Category
            };

            return changeUpdate;
        }

        /// <summary>
        /// Marks each offered change whose ChangeId appears in the recorded list, changing the
        /// items in place instead of replacing Changes. It runs after either list arrives, so the
        /// order of arrival does not matter, and it does nothing until both lists are non-empty.
        /// Flags are only set, never cleared: with offered ChangeIds A and B and recorded B, B
        /// becomes assigned, and it stays assigned if B later leaves the recorded list.
        /// </summary>
        public void CheckIfChangesAreAlreadyAssigned()
        {
            if (Changes?.Any() == true && InvestigationChanges?.Any() == true)
                foreach (var change in Changes)
                    if (InvestigationChanges.Exists(x => x.ChangeId == change.ChangeId))
                        change.Assigned = true;

        }

        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }
    }
}
