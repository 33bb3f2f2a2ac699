/*
 * Backs a modal form that edits one existing score chosen by id. InitAsync stores the dialog
 * reference and id, creates a placeholder Score and EditContext, subscribes to the score service's
 * Score stream and then asks the service to load the score. Each value the stream emits replaces
 * Score, rebuilds the EditContext and refills the bound form fields. UpdateScore copies the fields
 * back onto Score, validates, sends the update and closes the dialog on a non-null response.
 */
using Comet.DialogSystem;
using Comet.Model.ScoringSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System.Reactive.Disposables;

namespace Comet.Application.Assured.Admin.ScoringSystem
{
    public class ScoreEditModalViewModel : ViewModelBase, IDisposable
    {
        private readonly IScoreUiService scoreUiService;
        private readonly IScoringSetUiService scoringSetUiService;

        private readonly CompositeDisposable subscriptionSink = new();
        private ModalDialogReference modalDialogReference;
        /// <summary>
        /// Set by InitAsync and reused by SetState and UpdateScore, so both depend on InitAsync
        /// having run first.
        /// </summary>
        private Guid scoreId;

        public ScoreEditModalViewModel(IScoreUiService scoreUiService, IScoringSetUiService scoringSetUiService)
        {
            this.scoreUiService = scoreUiService;
            this.scoringSetUiService = scoringSetUiService;
        }

        public ScoreModel Score
        {
            get => score;
            set => SetValue(ref score, value);
        }

        private ScoreModel score;

        public string ScoreName
        {
            get => scoreName;
            set => SetValue(ref scoreName, value);
        }

        private string scoreName;

        public string ScoreDescription
        {
            get => scoreDescription;
            set => SetValue(ref scoreDescription, value);
        }

        private string scoreDescription;

        public string ScoreColour
        {
            get => scoreColour;
            set => SetValue(ref scoreColour, value);
        }

        private string scoreColour;

        public bool ScoreNonConformance
        {
            get => scoreNonConformance;
            set => SetValue(ref scoreNonConformance, value);
        }

        private bool scoreNonConformance;

        public EditContext EditContext { get; set; }

        public void Dispose() =>
           subscriptionSink?.Dispose();

        public async Task InitAsync(ModalDialogReference modalDialogReference, Guid scoreId)
        {
            this.modalDialogReference = modalDialogReference;

            this.scoreId = scoreId;

            // Placeholder so Score and EditContext are not null while the load is still pending.
            Score = new ScoreModel();
            EditContext = new EditContext(Score);

            // Subscribing before the load lets the loaded value reach OnNextScore; OnNextScore
            // does not compare against scoreId, so whatever the stream emits replaces the form
            // contents.
            subscriptionSink.Add(scoreUiService.Score
                .Subscribe(OnNextScore));

            await SetState();
        }

        /// <summary>
        /// Any return value is discarded here; the form is filled only through the Score
        /// subscription.
        /// </summary>
        public async Task SetState()
        {
            await scoreUiService.LoadScoreByIdAsync(scoreId);
        }

        public async Task UpdateScore()
        {
            ApplyFormFields();

            // Invalid input leaves the dialog open without calling the service.
            if (EditContext.Validate())
            {
                var response = await this.scoreUiService.UpdateScoreAsync(scoreId, Score);
                // A null response leaves the dialog open with no message shown.
                if (response != null)
                {
                    modalDialogReference.Close();
                }
            }
        }

        private void OnNextScore(ScoreModel score)
        {
            Score = score;
            // A new EditContext is needed because the old one is tied to the replaced Score;
            // without it, validation would run against that older model.
            EditContext = new EditContext(Score);
            SetFormFields();
        }

        private void SetFormFields()
        {
            ScoreName = Score.Name;
            ScoreDescription = Score.Description;
            ScoreColour = Score.Colour;
            ScoreNonConformance = Score.NonConformance;
        }

        /// <summary>
        /// Unlike the add form, the set id is not written, so the score keeps whatever set id the
        /// loaded model carried.
        /// </summary>
        private void ApplyFormFields()
        {
            Score.Name = ScoreName;
            Score.Description = ScoreDescription;
            Score.Colour = ScoreColour;
            Score.NonConformance = ScoreNonConformance;
        }
    }
}
