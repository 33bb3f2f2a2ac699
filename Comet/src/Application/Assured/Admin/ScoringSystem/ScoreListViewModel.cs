/*
 * Keeps an ordered list of the scores in the current scoring set and drives the add, edit, delete
 * and reorder actions on it. Init subscribes to the current scoring set, and each emission sorts
 * that set's scores by Order and replaces Scores. Once an action makes or reports a change, it
 * asks the scoring set service to reload the current set, and the new list comes back through that
 * same subscription instead of being edited locally.
 */
using System.Reactive.Disposables;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.ScoringSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Admin.ScoringSystem
{
    public class ScoreListViewModel : ViewModelBase, IDisposable
    {
        private readonly IScoringSetUiService scoringSetUiService;
        private readonly IScoreUiService scoreUiService;
        private readonly IAssuredModalUiService assuredModalUiService;

        private readonly CompositeDisposable subscriptionSink = new();

        public ScoreListViewModel(
            IScoringSetUiService scoringSetUiService,
            IAssuredModalUiService assuredModalUiService,
            IScoreUiService scoreUiService)
        {
            this.scoringSetUiService = scoringSetUiService;
            this.assuredModalUiService = assuredModalUiService;
            this.scoreUiService = scoreUiService;
        }

        public List<ScoreModel> Scores
        {
            get => scores;
            set => SetValue(ref scores, value, true);
        }

        private List<ScoreModel> scores;

        public bool ScoringSetLoaded
        {
            get => scoringSetLoaded;
            set => SetValue(ref scoringSetLoaded, value);
        }

        private bool scoringSetLoaded;

        public void Dispose() =>
            subscriptionSink?.Dispose();

        public void Init()
        {
            subscriptionSink.Add(scoringSetUiService.CurrentScoringSet
                .Subscribe(OnNextCurrentScoringSet));
        }

        public async Task ShowAddScoreDialogAsync()
        {
            // Reloads only when the modal reports true; a cancelled dialog leaves the list
            // unchanged.
            var result = await assuredModalUiService.ShowScoreAddModalAsync();

            if (result)
            {
                await scoringSetUiService.LoadCurrentScoringSetAsync();
            }
        }

        public async Task ShowEditScoreDialogAsync(Guid scoreId)
        {
            var result = await assuredModalUiService.ShowScoreEditModalAsync(scoreId);

            if (result)
            {
                await scoringSetUiService.LoadCurrentScoringSetAsync();
            }
        }

        public async Task ShowDeleteConfirmationDialogAsync(ScoreModel model)
        {
            // Nothing is deleted unless the user confirms.
            var result = await assuredModalUiService.ConfirmYesNoAsync("Delete score", $"Are you sure you wish to delete this score? this action cannot be undone.");

            if (result)
            {
                // The reload that follows brings the list without the removed score back through
                // the subscription.
                await this.scoreUiService.DeleteScoreFromScoringSetAsync(model.ScoreId);
                await scoringSetUiService.LoadCurrentScoringSetAsync();
            }
        }

        /// <summary>
        /// Rewrites Order from each score's position in Scores, so three scores arranged as B, A, C
        /// become B=0, A=1, C=2. Relies on Scores having been set by the subscription first.
        /// </summary>
        public async Task UpdateOrderAsync()
        {
            for (int i = 0; i < Scores.Count; i++)
            {
                Scores[i].Order = i;
            }

            await this.scoreUiService.UpdateOrderAsync(Scores);
            await scoringSetUiService.LoadCurrentScoringSetAsync();
        }

        private void OnNextCurrentScoringSet(ScoringSetModel nextValue)
        {
            // The loaded flag drops while the list is swapped; a null Scores collection becomes an
            // empty list, and the flag rises again only when the set's id is not Guid.Empty.
            ScoringSetLoaded = false;
            Scores = nextValue.Scores?
                .OrderBy(s => s.Order)
                .ToList() ?? new List<ScoreModel>();
            ScoringSetLoaded = Scores != null && nextValue.ScoringSetId != Guid.Empty;
        }
    }
}
