/*
 * Runs a three-question modal wizard that classifies one investigation event, or one event-data
 * record, as a comet factor, causal, latent factor or none of these, and then saves it. Init
 * chooses the event or the event-data stream and subscribes to it and to the current
 * investigation, and the callbacks fill Event or EventData, EventDescription, investigationId and
 * IsCometLite. NextQuestion and PrevQuestion move CurrentQuestion, and ModalState is derived from
 * CurrentQuestion and removeCometFactor. Every saving path ends in FinishCometFactorAsync, which
 * sets the flags from Question3Answer, saves through the service for the current mode, reloads the
 * investigation's comet factors and closes the dialog with the save result.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.Interface;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.InvestigationEventDataLatentFactor;
using Comet.Model.InvestigationEventLatentFactor;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.DialogSystem;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.CometFactorEventModal
{
    public class CometFactorEventModalViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationEventDataUiService investigationEventDataUiService;
        private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
        private readonly IInvestigationEventUiService investigationEventUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        /// <summary>
        /// Backing field for CurrentQuestion: 1 to 3 are the questions, and 4 is the step that
        /// ModalState reports as Finished.
        /// </summary>
        private int currentQuestion;
        private InvestigationEventDataModel eventDataModel;
        private string eventDescription;
        private InvestigationEventModel eventModel;
        private bool isCometLite;
        /// <summary>
        /// Set only by Init and used by CloseDialog, so Init must run before any path that saves.
        /// </summary>
        private ModalDialogReference modalDialogReference;
        /// <summary>
        /// Holds the bool returned by the last save, which is passed back as the dialog's Ok
        /// result.
        /// </summary>
        private bool modalResult;
        private string question1Answer;
        private string question2Answer;
        private string question3Answer;
        /// <summary>
        /// Chooses between EventData and Event for every read, flag change and save.
        /// </summary>
        private bool useEventDataMode;
        private Guid investigationId;
        /// <summary>
        /// Set only by GoToQuestion2, and only while CurrentQuestion is 1, where it turns
        /// ModalState from Start into RemoveCometFactor.
        /// </summary>
        private bool removeCometFactor;

        /// <summary>
        /// Owns the two subscriptions made in Init, so Dispose ends both of them.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        public CometFactorEventModalViewModel(
            IInvestigationStateUiService investigationStateUiService,
            IInvestigationEventUiService investigationEventUiService,
            IInvestigationEventDataUiService investigationEventDataUiService,
            IInvestigationCometFactorUiService investigationCometFactorUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.investigationEventUiService = investigationEventUiService;
            this.investigationEventDataUiService = investigationEventDataUiService;
            this.investigationCometFactorUiService = investigationCometFactorUiService;

            // Starting at 1 with removeCometFactor false makes the first ModalState Start.
            CurrentQuestion = 1;
        }

        public int CurrentQuestion
        {
            get => currentQuestion;
            set => SetValue(ref currentQuestion, value);
        }

        public InvestigationEventModel Event
        {
            get => eventModel;
            set => SetValue(ref eventModel, value);
        }

        public InvestigationEventDataModel EventData
        {
            get => eventDataModel;
            set => SetValue(ref eventDataModel, value);
        }

        public string EventDescription
        {
            get => eventDescription;
            set => SetValue(ref eventDescription, value);
        }

        public bool IsCometLite
        {
            get => isCometLite;
            set => SetValue(ref isCometLite, value);
        }

        public string Question1Answer
        {
            get => question1Answer;
            set => SetValue(ref question1Answer, value);
        }

        public string Question2Answer
        {
            get => question2Answer;
            set => SetValue(ref question2Answer, value);
        }

        public string Question3Answer
        {
            get => question3Answer;
            set => SetValue(ref question3Answer, value);
        }

        public CometFactorEventModalState ModalState
        {
            get
            {
                // Example: question 1 with removeCometFactor true gives RemoveCometFactor;
                // questions 2 and 3 give InProgress; 4 gives Finished; any other value, such as 0,
                // falls to InProgress.
                return CurrentQuestion switch
                {
                    1 when removeCometFactor => CometFactorEventModalState.RemoveCometFactor,
                    1 when !removeCometFactor => CometFactorEventModalState.Start,
                    4 => CometFactorEventModalState.Finished,
                    _ => CometFactorEventModalState.InProgress
                };
            }
        }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public void Init(bool useEventDataMode, ModalDialogReference blazoredModalInstance)
        {
            this.useEventDataMode = useEventDataMode;
            this.modalDialogReference = blazoredModalInstance;

            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            // Only the stream that matches the mode is subscribed, and both kinds of stream feed
            // the same OnNextEvent.
            subscriptionSink.Add(useEventDataMode
                ? investigationStateUiService.SelectedEventData.Subscribe(OnNextEvent)
                : investigationStateUiService.SelectedEvent.Subscribe(OnNextEvent));
        }

        public async Task NextQuestion()
        {
            switch (CurrentQuestion)
            {
                case 1:
                    await GoToQuestion2();
                    break;
                case 2:
                    GoToQuestion3();
                    break;
                case 3:
                    await GoToQuestion4();
                    break;
                default:
                    // Reached from question 4 or from any other value, so those steps save and
                    // close.
                    await FinishCometFactorAsync();
                    break;
            }
        }

        public void OnNextEvent(IInvestigationEventModel investigationEventModel)
        {
            // Each as-cast yields null when the type does not match, so only one of Event and
            // EventData is set, and GetEventReference relies on the mode to pick that one.
            Event = investigationEventModel as InvestigationEventModel;
            EventData = investigationEventModel as InvestigationEventDataModel;
            // A null event leaves an empty description instead of null.
            EventDescription = investigationEventModel?.Description ?? string.Empty;
        }

        public void OnNextInvestigation(InvestigationModel investigation)
        {
            investigationId = investigation.InvestigationId;
            // IsCometLite is copied from the investigation's IsComet60 flag.
            IsCometLite = investigation.IsComet60;
        }

        public void PrevQuestion()
        {
            // Clears the answer of the question being returned to, so it must be answered again;
            // for example, going back from 3 sets Question2Answer to null and CurrentQuestion to
            // 2.
            switch (CurrentQuestion)
            {
                case 2:
                    Question1Answer = null;
                    break;
                case 3:
                    Question2Answer = null;
                    break;
                case 4:
                    Question3Answer = null;
                    break;
            }

            CurrentQuestion--;
        }

        /// <summary>
        /// FinishCometFactorAsync then sets IsLatentFactor, IsCometFactor and IsCausal again from
        /// Question3Answer, so IsHumanFactor is the one flag that only this clearing decides; with
        /// Question3Answer null, all four end false.
        /// </summary>
        public async Task RemoveCometFactor()
        {
            var eventRef = GetEventReference();
            eventRef.IsCometFactor = false;
            eventRef.IsHumanFactor = false;
            eventRef.IsCausal = false;
            eventRef.IsLatentFactor = false;
            await FinishCometFactorAsync();
        }

        private void CloseDialog()
        {
            modalDialogReference.Close(ModalDialogResult.Ok<bool>(modalResult));
        }

        private async Task FinishCometFactorAsync()
        {
            var eventRef = GetEventReference();
            // "1" sets comet factor, "2" causal and "3" latent factor, so at most one of the three
            // is true; any other value, including null, sets all three false.
            switch (Question3Answer)
            {
                case "1":
                    eventRef.IsLatentFactor = false;
                    eventRef.IsCometFactor = true;
                    eventRef.IsCausal = false;
                    break;
                case "2":
                    eventRef.IsLatentFactor = false;
                    eventRef.IsCometFactor = false;
                    eventRef.IsCausal = true;
                    break;
                case "3":
                    eventRef.IsLatentFactor = true;
                    eventRef.IsCometFactor = false;
                    eventRef.IsCausal = false;
                    break;
                default:
                    eventRef.IsLatentFactor = false;
                    eventRef.IsCometFactor = false;
                    eventRef.IsCausal = false;
                    break;
            }

            if (useEventDataMode)
            {
                modalResult = await investigationEventDataUiService.SaveAsync(EventData);
            }
            else
            {
                modalResult = await investigationEventUiService.SaveAsync(Event);
            }
            // Reloading after the save and before closing lets the comet-factor list show the
            // saved flags.
            await investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);
            CloseDialog();
        }

        private IInvestigationEventModel GetEventReference()
        {
            return useEventDataMode ? EventData : Event;
        }

        private async Task GoToQuestion2()
        {
            // Answer "2" continues to question 2; otherwise an event that is already a comet
            // factor stays on question 1 in the remove state, and any other event is saved at once
            // using whatever Question3Answer holds.
            if (Question1Answer == "2")
            {
                CurrentQuestion = 2;
                removeCometFactor = false;
            }
            else if (GetEventReference().IsCometFactor == true)
            {
                removeCometFactor = true;
            }
            else
            {
                await FinishCometFactorAsync();
            }
        }

        private void GoToQuestion3()
        {
            // Only answer "1" marks a human factor; any other answer, including null, clears the
            // flag.
            GetEventReference().IsHumanFactor = Question2Answer == "1";
            CurrentQuestion = 3;
        }

        private async Task GoToQuestion4()
        {
            switch (Question3Answer)
            {
                // Choosing latent factor for an event that is not yet latent attaches a new
                // LatentFactor linked to the event's PK before question 4 is shown.
                case "3" when !useEventDataMode && Event?.IsLatentFactor is null or false:
                    Event.LatentFactor = new InvestigationEventLatentFactorModel
                    {
                        InvestigationEventId = Event.PK
                    };
                    CurrentQuestion = 4;
                    break;
                case "3" when useEventDataMode && EventData?.IsLatentFactor is null or false:
                    // Same as the event branch, but the new event-data LatentFactor also starts
                    // with all five category flags false.
                    EventData.LatentFactor = new InvestigationEventDataLatentFactorModel
                    {
                        InvestigationEventDataId = EventData.PK,
                        IsCommunication = false,
                        IsOperating = false,
                        IsManagement = false,
                        IsEquipment = false,
                        IsTraining = false
                    };
                    CurrentQuestion = 4;
                    break;
                // An event that is already latent keeps its existing LatentFactor and only moves
                // on to question 4.
                case "3":
                    CurrentQuestion = 4;
                    break;
                default:
                    // Only "3" reaches question 4; any other answer saves and closes straight
                    // away.
                    await FinishCometFactorAsync();
                    break;
            }
        }
    }
}
