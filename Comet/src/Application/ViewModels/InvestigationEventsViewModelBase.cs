/*
 * Holds the event list and status flags of the current investigation for derived event views. Init
 * stores the investigation id and subscribes to the shared CurrentInvestigation stream. Each value
 * from that stream replaces Events and copies the closed, deleted, archived, lite and barrier-type
 * fields. The subscription lives in SubscriptionSink until Dispose, and derived classes may
 * override Init and OnNextInvestigation to extend this flow.
 */
using System.Reactive.Disposables;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.InvestigationEvent;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.ViewModels
{
    /// <summary>
    /// Abstract class, base class for InvestigationEventsViewModel
    /// </summary>
    public abstract class InvestigationEventsViewModelBase : ViewModelBase, IDisposable
    {
        private List<InvestigationEventModel> events;
        private bool isClosed;
        private bool isDeleted;
        private bool isArchived;
        private bool isCometLite;
        private InvestigationEventModel selectedEvent;
        private string barrierControlType;

        /// <summary>
        /// Derived classes add their own subscriptions here too, and disposing the sink ends all of
        /// them together.
        /// </summary>
        protected CompositeDisposable SubscriptionSink { get; } = new CompositeDisposable();
        
        protected InvestigationEventsViewModelBase(
            IInvestigationStateUiService investigationStateUiService,
            IInvestigationEventUiService investigationEventUiService,
            IInvestigationEventDataUiService investigationEventDataUiService)
        {
            InvestigationStateUiService = investigationStateUiService;
            InvestigationEventUiService = investigationEventUiService;
            InvestigationEventDataUiService = investigationEventDataUiService;
        }

        /// <summary>
        /// The InvestigationEventModel selected as part of the investigation
        /// </summary>
        public InvestigationEventModel Event
        {
            get => selectedEvent;
            set => SetValue(ref selectedEvent, value);
        }

        /// <summary>
        /// The InvestigationEventModel list that is a part of the investigation
        /// </summary>
        public List<InvestigationEventModel> Events
        {
            get => events;
            // Unlike the flag properties, Events passes an extra true argument to SetValue, as the
            // stepper's Links does.
            set => SetValue(ref events, value, true);
        }

        public bool IsClosed
        {
            get => isClosed;
            set => SetValue(ref isClosed, value);
        }

        public bool IsDeleted
        {
            get => isDeleted;
            set => SetValue(ref isDeleted, value);
        }

        public bool IsArchived
        {
            get => isArchived;
            set => SetValue(ref isArchived, value);
        }

        public bool IsCometLite
        {
            get => isCometLite;
            set => SetValue(ref isCometLite, value);
        }

        public string BarrierControlType
        {
            get => barrierControlType;
            set => SetValue(ref barrierControlType, value);
        }

        protected IInvestigationEventDataUiService InvestigationEventDataUiService { get; }
        
        protected IInvestigationEventUiService InvestigationEventUiService { get; }

        /// <summary>
        /// The current study's unique identifier
        /// </summary>
        protected Guid InvestigationId { get; private set; }
        
        protected IInvestigationStateUiService InvestigationStateUiService { get; }

        /// <summary>
        /// Cleanup any subscriptions once this class is no longer needed
        /// </summary>
        public void Dispose()
        {
            // The sink is created at construction, so the null check only guards against a derived
            // class seeing it before then.
            SubscriptionSink?.Dispose();
        }

        /// <summary>
        /// Sets the Investigation Id
        /// </summary>
        public virtual void Init(Guid investigationId)
        {
            // The id is stored before subscribing, so it is already set if the stream delivers a
            // value during Subscribe.
            InvestigationId = investigationId;

            // Each call to Init adds another subscription, so calling it twice makes
            // OnNextInvestigation run twice per value.
            SubscriptionSink.Add(InvestigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        }

        protected virtual void OnNextInvestigation(InvestigationModel investigation)
        {
            // Setting null first means Events always passes through a different value before the
            // new list is assigned, even when the investigation returns the same list instance as
            // last time.
            Events = null;
            Events = investigation.InvestigationEvents;
            // IsCometLite is taken from the investigation's IsComet60 flag.
            IsCometLite = investigation.IsComet60;
            IsClosed = investigation.IsClosed;
            IsDeleted = investigation.IsDeleted;
            // IsArchived maps from the investigation's Archived property.
            IsArchived = investigation.Archived;
            BarrierControlType = investigation.BarrierControlType;
        }
    }
}
