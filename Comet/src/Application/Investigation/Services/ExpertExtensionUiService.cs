/*
 * Fetches the answer considerations and the info-item considerations for one extension
 * investigation through the REST service, and pushes each result into a one-slot replay subject. A
 * late subscriber therefore still gets the latest list at once. LoadQuestionData stores the
 * investigation id, and ReloadQuestionData and ToggleAnswerConsidered reuse it, so
 * LoadQuestionData has to run before either. Each load fetches answers first, then witness
 * interviews.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.ExtensionCategoryQuestion;
using Comet.Model.ExtensionInfoItemNote;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Application.Investigation.Services
{
    public class ExpertExtensionUiService : IExpertExtensionUiService, IUiService
    {
        private readonly IExtensionCategoryQuestionRestService extensionCategoryQuestionRestService;

        /// <summary>
        /// Only LoadQuestionData writes this; both reload paths read it.
        /// </summary>
        private Guid extensionInvestigationId;

        /// <summary>
        /// With a buffer of one, each new subscriber receives only the most recent list, and
        /// nothing at all before the first load.
        /// </summary>
        private readonly ReplaySubject<List<ExtensionCategoryQuestionModel>> answersSubject = new(bufferSize: 1);
        private readonly ReplaySubject<List<ExtensionInfoItemNoteModel>> witnessInterviewsSubject = new(bufferSize: 1);

        public ExpertExtensionUiService(IExtensionCategoryQuestionRestService extensionCategoryQuestionRestService)
        {
            this.extensionCategoryQuestionRestService = extensionCategoryQuestionRestService;
        }

        /// <summary>
        /// AsObservable keeps consumers from calling OnNext on the subject.
        /// </summary>
        public IObservable<List<ExtensionCategoryQuestionModel>> Answers => answersSubject.AsObservable();

        public IObservable<List<ExtensionInfoItemNoteModel>> WitnessInterviews => witnessInterviewsSubject.AsObservable();

        public async Task LoadQuestionData(Guid extensionInvestigationId)
        {
            this.extensionInvestigationId = extensionInvestigationId;
            // The awaits run in sequence, so if the answers fetch throws, the witness interviews
            // are not loaded, but the id is already stored.
            await LoadAnswers(extensionInvestigationId);
            await LoadWitnessInterviews(extensionInvestigationId);
        }

        public async Task ReloadQuestionData()
        {
            await LoadAnswers(extensionInvestigationId);
            await LoadWitnessInterviews(extensionInvestigationId);
        }

        /// <summary>
        /// Loads the answers for the extension investigation.
        /// </summary>
        /// <param name="extensionInvestigationId">The ID of the extension investigation.</param>
        public async Task LoadAnswers(Guid extensionInvestigationId)
        {
            var answers = await extensionCategoryQuestionRestService.GetConsiderations(extensionInvestigationId);
            answersSubject.OnNext(answers);
        }

        /// <summary>
        /// Loads the witness interviews for the extension investigation.
        /// </summary>
        /// <param name="extensionInvestigationId">The ID of the extension investigation.</param>
        public async Task LoadWitnessInterviews(Guid extensionInvestigationId)
        {
            var witnessInterviews = await extensionCategoryQuestionRestService.GetInfoItemConsiderations(extensionInvestigationId);
            witnessInterviewsSubject.OnNext(witnessInterviews);
        }

        /// <summary>
        /// After the toggle, both lists are reloaded for the stored investigation id, not only the
        /// answers.
        /// </summary>
        public async Task ToggleAnswerConsidered(Guid extensionCategoryQuestionId)
        {
            await extensionCategoryQuestionRestService.ToggleAnswerConsidered(extensionCategoryQuestionId);
            await ReloadQuestionData();
        }

    }
}
