/*
 * Supplies the table of scoring sets and keeps track of which one is current. Init subscribes to
 * both the list of sets and the current set, so the table contents and ScoringSetId follow
 * whatever the service emits. The add, edit and delete actions only open dialogs or call the
 * service; none of them changes the local list directly.
 */
using Comet.Model.ScoringSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Linq;
using System.Reactive.Disposables;

namespace Comet.Application.Assured.Admin.ScoringSystem
{
    public class ScoringSetTableViewModel : ViewModelBase, IDisposable
    {
        private readonly IScoringSetUiService scoringSetUiService;
        private readonly ICometModalUiService cometModalUiService;

        private readonly CompositeDisposable subscriptionSink = new();
        /// <summary>
        /// Noun placed after "Delete " in the delete dialog's title.
        /// </summary>
        private readonly string modalText = "Scoring Set";

        public ScoringSetTableViewModel(
            IScoringSetUiService scoringSetUiService,
            ICometModalUiService cometModalUiService)
        {
            this.scoringSetUiService = scoringSetUiService;
            this.cometModalUiService = cometModalUiService;
        }

        public List<ScoringSetModel> ScoringSets
        { 
            get => scoringSets; 
            set => SetValue(ref scoringSets, value); 
        }

        private List<ScoringSetModel> scoringSets;

        public Guid ScoringSetId
        { 
            get => scoringSetId; 
            set => SetValue(ref scoringSetId, value); 
        }

        private Guid scoringSetId;

        public void Dispose() =>
            subscriptionSink?.Dispose();

        public void Init()
        {
            subscriptionSink.Add(scoringSetUiService.ScoringSets
                .Subscribe(OnNextScoringSets));

            subscriptionSink.Add(scoringSetUiService.CurrentScoringSet
                .Subscribe(OnNextScoringSet));
        }

        public async Task ShowAddDialogAsync()
            => await cometModalUiService.ShowScoringSetModalAsync(Guid.Empty);

        /// <summary>
        /// The current set is switched and awaited before the dialog opens, so anything reading the
        /// current set while the dialog is shown sees this one.
        /// </summary>
        public async Task ShowEditDialog(ScoringSetModel scoringSet)
        {
            await scoringSetUiService.SetCurrentScoringSetAsync(scoringSet);
            await cometModalUiService.ShowScoringSetModalAsync(scoringSet.ScoringSetId);
        }

        public async Task ShowDeleteDialog(ScoringSetModel scoringSet)
        {
            // Only a confirmed answer deletes; the list is not reloaded here and changes only when
            // the ScoringSets stream emits again.
            var confirmed = await cometModalUiService.ConfirmYesNoAsync("Delete " + modalText, $"Are you sure you want to delete {scoringSet.Name}? This action cannot be undone.");

            if (confirmed)
            {
                await scoringSetUiService.DeleteScoringSetAsync(scoringSet.ScoringSetId);
            }
        }

        /// <summary>
        /// Only makes the given model current through the service and hands back that task
        /// unawaited.
        /// </summary>
        public Task LoadCurrentScoringSetAsync(ScoringSetModel model)
        {
            return scoringSetUiService.SetCurrentScoringSetAsync(model);
        }

        private void OnNextScoringSets(List<ScoringSetModel> scoringSets)
        {
            // Null and empty input both become a new empty list, so ScoringSets is not null after
            // the first emission.
            this.ScoringSets = scoringSets?.Any() == true
                ? scoringSets
                : new List<ScoringSetModel>();
        }

        private void OnNextScoringSet(ScoringSetModel scoringSet)
        {
            // Follows each change of the current set, so ScoringSetId matches the set last made
            // current.
            ScoringSetId = scoringSet.ScoringSetId;
        }
    }
}
