/*
 * Backs a modal for editing an investigation's barriers and its linked hazards and targets.
 * InitAsync must run first: it records the investigation id, creates the blank barrier form,
 * subscribes to the barrier and state services' streams and asks the services to load data. The
 * OnNext handlers copy each pushed value into bindable properties. The hazard list is filtered by
 * the investigation's type when the investigation arrives. Create, delete, inline edit and
 * hazard/target saves go back through the barrier service, and the results presumably return
 * through those same streams.
 */
using System.Reactive.Disposables;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Model.Hazard;
using Comet.Model.Investigation;
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationHazard;
using Comet.Model.InvestigationTarget;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.Investigation.InvestigationBarriersModal
{
    using SidGrid = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

    public class InvestigationBarriersModalViewModel : ViewModelBase, IDisposable
    {
        private readonly ICometModalUiService cometModalUiService;
        private readonly IInvestigationBarrierUiService investigationBarrierUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IToastUiService toastUiService;
        /// <summary>
        /// Collects every stream subscription made in InitAsync so that Dispose can end them all
        /// together.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        private string barrierControlType;
        private string barrierButtonLabel;
        private List<HazardModel> filteredHazards;
        /// <summary>
        /// Unfiltered hazards from the service. It is kept private and only read when an
        /// investigation arrives, to build FilteredHazards.
        /// </summary>
        private List<HazardModel> hazards;
        private List<InvestigationBarrierModel> investigationBarriers;
        private List<InvestigationHazardModel> investigationHazards;
        private Guid investigationId;
        private List<InvestigationTargetModel> investigationTargets;
        private string investigationType;
        private bool isClosed;
        private bool isArchived;
        private bool isDeleted;
        private List<Guid> selectedHazardIds;
        private List<string> selectedTargets;
        private List<string> targets;

        public InvestigationBarriersModalViewModel(
            IInvestigationStateUiService investigationStateUiService,
            IInvestigationBarrierUiService investigationBarrierUiService,
            IToastUiService toastUiService,
            ICometModalUiService cometModalUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.investigationBarrierUiService = investigationBarrierUiService;
            this.toastUiService = toastUiService;
            this.cometModalUiService = cometModalUiService;
        }

        public string BarrierControlType
        {
            get => barrierControlType;
            set => SetValue(ref barrierControlType, value);
        }

        public string BarrierButtonLabel
        {
            get => barrierButtonLabel;
            set => SetValue(ref barrierButtonLabel, value);
        }

        public EditContext EditContext { get; set; }

        public List<HazardModel> FilteredHazards
        {
            get => filteredHazards;
            set => SetValue(ref filteredHazards, value);
        }

        public string InlineEditBarrier { get; set; }

        public string InlineEditReference { get; set; }

        public string InlineEditStatus { get; set; }

        public List<InvestigationBarrierModel> InvestigationBarriers
        {
            get => investigationBarriers;
            set => SetValue(ref investigationBarriers, value);
        }

        public List<InvestigationHazardModel> InvestigationHazards
        {
            get => investigationHazards;
            set => SetValue(ref investigationHazards, value);
        }

        public List<InvestigationTargetModel> InvestigationTargets
        {
            get => investigationTargets;
            set => SetValue(ref investigationTargets, value);
        }

        public bool IsClosed
        {
            get => isClosed;
            set => SetValue(ref isClosed, value);
        }

        public bool IsArchived 
        {
            get => isArchived;
            set => SetValue(ref isArchived, value);
        }

        public bool IsDeleted 
        {
            get => isDeleted;
            set => SetValue(ref isDeleted, value);
        }

        /// <summary>
        /// Editing is allowed only while the investigation is neither closed, archived nor deleted.
        /// If any one of these flags is true, the view is read-only.
        /// </summary>
        public bool IsEdit => !IsClosed && !IsArchived && !IsDeleted;

        public InvestigationBarrierUpdateModel NewBarrier { get; set; }

        public List<Guid> SelectedHazardIds
        {
            get => selectedHazardIds;
            set => SetValue(ref selectedHazardIds, value);
        }

        public List<string> SelectedTargets
        {
            get => selectedTargets;
            set => SetValue(ref selectedTargets, value);
        }

        public List<string> Targets
        {
            get => targets;
            set => SetValue(ref targets, value);
        }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public void CancelInlineEdit()
        {
            InlineEditBarrier = null;
            InlineEditReference = null;
            InlineEditStatus = null;
        }

        public async Task CreateBarrier()
        {
            // Nothing is sent when validation fails, so the EditContext's messages stay visible to
            // the user.
            if (EditContext.Validate())
            {
                var result = await investigationBarrierUiService.CreateInvestigationBarrierAsync(NewBarrier);
                // A null result leaves the form as it was and shows no toast. A non-null result
                // resets the form with a fresh model and a new EditContext, because an EditContext
                // is tied to the model instance it was built from.
                if (result != null)
                {
                    NewBarrier = new InvestigationBarrierUpdateModel { InvestigationId = investigationStateUiService.InvestigationId };
                    EditContext = new EditContext(NewBarrier);
                    Success(SidGrid.Success, $"{BarrierControlType} {SidGrid.HasBeenCreated}");
                }   
            }   
        }

        public async Task DeleteBarrier(Guid barrierId)
        {
            await investigationBarrierUiService.DeleteInvestigationBarrierAsync(barrierId, investigationId);
            // Inline-edit buffers are cleared even when the deleted barrier was not the one being
            // edited.
            CancelInlineEdit();
        }

        public void EnableInlineEditBarrier(InvestigationBarrierModel barrier)
        {
            // Only one barrier can be edited inline at a time. If any buffer is already non-null,
            // an edit is in progress and this call does nothing.
            if ((InlineEditBarrier ?? InlineEditReference ?? InlineEditStatus) != null)
            {
                return;
            }
   
            InlineEditBarrier = barrier.Barrier;
            InlineEditReference = barrier.Reference;
            InlineEditStatus = barrier.Status;
        }

        /// <summary>
        /// Must be called before any other member is used, since EditContext, NewBarrier and the
        /// selection lists are first created here.
        /// </summary>
        public async Task InitAsync(Guid investigationId)
        {
            this.investigationId = investigationId;

            SelectedHazardIds = new List<Guid>();
            SelectedTargets = new List<string>();

            NewBarrier = new InvestigationBarrierUpdateModel { InvestigationId = investigationId };
            EditContext = new EditContext(NewBarrier);

            // Hazards are subscribed and loaded before the investigation stream. This lets
            // OnNextInvestigation filter an already populated list; if an investigation arrives
            // while hazards is still null, FilteredHazards becomes null.
            subscriptionSink.Add(investigationBarrierUiService.Hazards.Subscribe(OnNextHazards));
            await investigationBarrierUiService.LoadHazardsAsync();

            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            subscriptionSink.Add(investigationBarrierUiService.InvestigationBarriers.Subscribe(OnNextInvestigationBarriers));
            subscriptionSink.Add(investigationBarrierUiService.InvestigationHazards.Subscribe(OnNextInvestigationHazards));
            subscriptionSink.Add(investigationBarrierUiService.InvestigationTargets.Subscribe(OnNextInvestigationTargets));
            subscriptionSink.Add(investigationBarrierUiService.Targets.Subscribe(OnNextTargets));
            await investigationBarrierUiService.LoadInvestigationBarriersAsync(investigationId);
            await investigationBarrierUiService.LoadInvestigationHazardsAsync(investigationId);
            await investigationBarrierUiService.LoadInvestigationTargetsAsync(investigationId);
        }

        public void OnNextHazards(List<HazardModel> hazards)
        {
            // Only the field is stored. FilteredHazards is not rebuilt here, so it is refreshed
            // only on the next investigation notification.
            this.hazards = hazards;
        }
        
        public void OnNextInvestigation(InvestigationModel investigation)
        {
            IsClosed = investigation.IsClosed;
            IsArchived = investigation.Archived;
            IsDeleted = investigation.IsDeleted;
            investigationType = investigation.Type;
            // Keeps only hazards whose Type contains the investigation's type. For example, with
            // investigation type "X", a hazard is kept when its Type contains "X".
            FilteredHazards = hazards?.Where(x => x.Type.Contains(investigationType)).ToList();
            BarrierControlType = investigation.BarrierControlType;
            BarrierButtonLabel = investigation.BarrierButtonLabel;

            // The available targets are not returned here. They arrive later through the Targets
            // stream and are handled by OnNextTargets.
            investigationBarrierUiService.LoadTargetsForInvestigationType(investigation.Type);
        }

        public void OnNextInvestigationBarriers(List<InvestigationBarrierModel> investigationBarriers)
        {
            InvestigationBarriers = investigationBarriers;
        }

        public void OnNextInvestigationHazards(List<InvestigationHazardModel> investigationHazards)
        {
            InvestigationHazards = investigationHazards;
            // The selection is reset from the saved links, so the picker starts with exactly the
            // hazards already attached. Any unsaved checkbox changes are replaced.
            SelectedHazardIds = investigationHazards.Select(x => x.HazardId).ToList();
        }

        public void OnNextInvestigationTargets(List<InvestigationTargetModel> investigationTargets)
        {
            InvestigationTargets = investigationTargets;
            // As with hazards, the selected targets are rebuilt from the saved target links each
            // time the stream pushes.
            SelectedTargets = investigationTargets.Select(x => x.Target).ToList();
        }

        public void OnNextTargets(Dictionary<string, string> targets)
        {
            // Only the dictionary's keys are offered as targets; its values are not used.
            Targets = targets.Keys.ToList();
        }

        /// <summary>
        /// The passed model is changed in place before the update call, so the caller's list shows
        /// the new values even before the service responds.
        /// </summary>
        public async Task SaveInlineEdit(InvestigationBarrierModel barrier)
        {
            // An empty or null barrier text keeps the current name, so a barrier can't be blanked
            // out. Reference and Status get no such guard and are overwritten even when empty.
            barrier.Barrier = !string.IsNullOrEmpty(InlineEditBarrier)
                    ? InlineEditBarrier
                    : barrier.Barrier;

            barrier.Reference = InlineEditReference;
            barrier.Status = InlineEditStatus;

            await investigationBarrierUiService.UpdateInvestigationBarrierAsync(barrier);
            // Clearing the buffers afterwards lets EnableInlineEditBarrier accept the next edit.
            CancelInlineEdit();
        }

        public void ShowHelp()
        {
            cometModalUiService.ShowInvestigationBarrierHelpModal(investigationId);
        }

        public async Task UpdateHazardsAndTargets()
        {
            // The two saves run one after the other, and the toast appears only after both awaits
            // complete. An exception from either skips the toast, and a failure in UpdateHazards
            // also skips UpdateTargets.
            await UpdateHazards();
            await UpdateTargets();

            Success(SidGrid.Success, SidGrid.HazardsUpdated);
        }

        public List<BarrierStatusConstant.BarrierStatus> GetBarrierStatuses(InvestigationBarrierModel barrier)
        {
            // The full status list comes from BarrierStatusConstant.
            IEnumerable<BarrierStatusConstant.BarrierStatus> statuses = BarrierStatusConstant.GetValuesAndDescriptionsToList;
            // "PEN" stays selectable only for a barrier whose status is already "PEN". A barrier
            // with status "PEN" gets the full list; any other status gets the list without the
            // "PEN" entry, so it can't be set back to it.
            if (barrier.Status != "PEN")
            {
                statuses = statuses.Where(s => s.Key != "PEN");
            }

            return statuses.ToList();
        }

        private void Success(string title, string successMessage) => toastUiService.ShowSuccess(title, successMessage);

        private async Task UpdateHazards()
        {
            // A null selection is sent as an empty list, so the service always gets a list and
            // never null.
            var findingHazardIds = SelectedHazardIds ?? new List<Guid>();
            await investigationBarrierUiService.UpdateInvestigationHazardsAsync(investigationId, findingHazardIds);
        }

        private async Task UpdateTargets()
        {
            var findingTargets = SelectedTargets ?? new List<string>();
            await investigationBarrierUiService.UpdateInvestigationTargetsAsync(investigationId, findingTargets);
        }
    }
}
