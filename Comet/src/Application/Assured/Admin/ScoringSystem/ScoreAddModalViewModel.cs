/*
 * Backs a modal form that creates a new score inside the scoring set currently selected in the
 * scoring set service. The form binds to separate name, description, colour and non-conformance
 * properties, which are copied onto Score just before validation, while the set id comes from the
 * subscription opened in Init. Init must run before AddScore, because it stores the dialog
 * reference that AddScore closes and starts the stream that supplies the set id. After a
 * successful add, all sets are reloaded, the service's response is made current, and the dialog
 * closes.
 */
using Comet.DialogSystem;
using Comet.Model.ScoringSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System.Reactive.Disposables;

namespace Comet.Application.Assured.Admin.ScoringSystem
{
    public class ScoreAddModalViewModel : ViewModelBase, IDisposable
    {
        private readonly IScoreUiService scoreUiService;
        private readonly IScoringSetUiService scoringSetUiService;

        private readonly CompositeDisposable subscriptionSink = new();
        private ModalDialogReference modalDialogReference;

        public ScoreAddModalViewModel(IScoreUiService scoreUiService, IScoringSetUiService scoringSetUiService)
        {
            this.scoreUiService = scoreUiService;
            this.scoringSetUiService = scoringSetUiService;

            Score = new ScoreModel();
            // The EditContext is bound once to this Score instance and AddScore validates through
            // it, so Score must be changed in place; assigning a new ScoreModel would leave
            // validation checking the old object.
            EditContext = new EditContext(Score);
        }

        /// <summary>
        /// Set by the current scoring set stream; until that stream emits, it stays Guid.Empty and
        /// is copied onto the score as such.
        /// </summary>
        private Guid scoringSetId;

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

        public void Init(ModalDialogReference modalDialogReference)
        {
            // Each call adds another subscription to the sink, so Init should run once per
            // instance; Dispose releases all of them.
            subscriptionSink.Add(scoringSetUiService.CurrentScoringSet
                .Subscribe(OnNextCurrentScoringSet));

            this.modalDialogReference = modalDialogReference;

            // Preset colour so the form opens with a value already chosen.
            ScoreColour = "#008000";
        }

        private void OnNextCurrentScoringSet(ScoringSetModel incomingScoringSet)
        {
            scoringSetId = incomingScoringSet.ScoringSetId;
        }

        public async Task AddScore()
        {
            ApplyFormFields();

            // Runs after ApplyFormFields so the rules see the entered values; on failure nothing
            // is sent and the dialog stays open.
            if (EditContext.Validate())
            {
                var response = await this.scoreUiService.AddScoreAsync(Score);
                // A null response leaves the dialog open with no message shown.
                if (response != null)
                {
                    // The steps run in order: reload all sets, make the response current, then
                    // close; the dialog stays open until both awaits finish.
                    await scoringSetUiService.LoadAllScoringSetsAsync();
                    await scoringSetUiService.SetCurrentScoringSetAsync(response);
                    modalDialogReference.Close();
                }
            }
        }

        private void ApplyFormFields()
        {
            Score.Name = ScoreName;
            Score.Description = ScoreDescription;
            Score.Colour = ScoreColour;
            Score.NonConformance = ScoreNonConformance;
            // The set id captured from the subscription is what ties the new score to its scoring
            // set.
            Score.ScoringSetId = scoringSetId;
        }
    }
}
