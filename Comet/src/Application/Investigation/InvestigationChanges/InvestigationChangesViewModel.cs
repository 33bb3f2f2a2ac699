using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Interface;
using Comet.Model.InvestigationChange;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.Models.InvestigationChange;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.InvestigationChanges
{
    using SidGrid = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

    public class InvestigationChangesViewModel : ViewModelBase, IDisposable
    {
        private readonly ICometModalUiService cometModalUiService;
        private readonly IInvestigationChangeUiService investigationChangeUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IPdfSettingsUiService pdfSettingsUiService;

        private IInvestigationEventModel currentEvent;
        private bool disableAssignChange;
        private bool hasAssignedChanges;
        private List<InvestigationChangeModel> investigationChanges;
        private Guid investigationId;
        private Guid? selectedInvestigationChangeId;

        private bool uniqueEventChanges;
        private string addChangeGuidanceString;
        private string defaultChangeGuidanceString;
        private bool isReadOnly;
        private readonly CompositeDisposable subscriptionSink = new();
        private string tileType;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="investigationStateUiService">A state container of values.</param>
        /// <param name="investigationChangeUiService">UI service handling Investigation Changes.</param>
        /// <param name="cometModalUiService">HTML modal methods.</param>
        /// <param name="pdfSettingsUiService">The UI service handling the global PDF settings.</param>
        public InvestigationChangesViewModel(IInvestigationStateUiService investigationStateUiService,
                                             IInvestigationChangeUiService investigationChangeUiService,
                                             ICometModalUiService cometModalUiService,
                                             IPdfSettingsUiService pdfSettingsUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.investigationChangeUiService = investigationChangeUiService;
            this.cometModalUiService = cometModalUiService;
            this.pdfSettingsUiService = pdfSettingsUiService;

            // Starts disabled so the button cannot be clicked before InitAsync has loaded the
            // setting and evaluated the selection.
            DisableAssignChange = true;
            defaultChangeGuidanceString = SidGrid.PleaseSelectChange;
            // CurrentEvent is still null when the constructor runs, so this always picks the
            // EventData text; InitAsync sets the real value.
            tileType = CurrentEvent is InvestigationEventModel
                ? SidGrid.Event
                : SidGrid.EventData;
        }

        /// <summary>
        /// Stops the Assign change button from being clicked.
        /// </summary>
        public bool DisableAssignChange
        {
            get => disableAssignChange;
            set => SetValue(ref disableAssignChange, value);
        }

        /// <summary>
        /// Event or EventData model that is assigned to the grid.
        /// </summary>
        public IInvestigationEventModel CurrentEvent
        {
            get => currentEvent;
            set => SetValue(ref currentEvent, value);
        }

        /// <summary>
        /// Whether the model has a change assigned.
        /// </summary>
        public bool HasAssignedChanges
        {
            get => hasAssignedChanges;
            set => SetValue(ref hasAssignedChanges, value);
        }

        /// <summary>
        /// The changes of the investigation.
        /// </summary>
        public List<InvestigationChangeModel> InvestigationChanges
        {
            get => investigationChanges;
            set => SetValue(ref investigationChanges, value);
        }

        /// <summary>
        /// The selected change. 
        /// </summary>
        public Guid? SelectedInvestigationChangeId
        {
            get => selectedInvestigationChangeId;
            set => SetValue(ref selectedInvestigationChangeId, value);
        }

        /// <summary>
        /// The message text when a change is not selected.
        /// </summary>
        public string AddChangeGuidanceString
        {
            get => addChangeGuidanceString;
            set => SetValue(ref addChangeGuidanceString, value);
        }

        /// <summary>
        /// The investigation description model that will be updated.
        /// </summary>
        public InvestigationChangeDescriptionUpdateModel DescriptionChangeModel { get; set; } = new();

        /// <summary>
        /// If the events are in a ReadOnly state.
        /// </summary>
        public bool IsReadOnly
        {
            get => isReadOnly;
            set => SetValue(ref isReadOnly, value);
        }

        /// <summary>
        /// Done when a change has been removed.
        /// </summary>
        public event EventHandler<object> ChangeCleared;

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        /// <summary>
        /// Initialization when the page is loaded.
        /// </summary>
        /// <param name="eventModel">Event model associated with the change(s).</param>
        /// <param name="investigationId">Unique identifier of the investigation.</param>
        public async Task InitAsync(IInvestigationEventModel eventModel, Guid investigationId, bool isReadOnly)
        {
            CurrentEvent = eventModel;
            tileType = eventModel is InvestigationEventModel
                ? SidGrid.Event
                : SidGrid.EventData;
            IsReadOnly = isReadOnly;
            this.investigationId = investigationId;
            AddChangeGuidanceString = defaultChangeGuidanceString;
            // This setting decides which branch ShouldDisableAssignChangeButton takes, so it must
            // be read before that call at the end of InitAsync.
            uniqueEventChanges = (await pdfSettingsUiService.GetValues()).UniqueAssignmentOfBarriersAndChanges;

            // Subscribing before the load means the changes it pushes reach OnNextChanges; both
            // subscriptions live in subscriptionSink, which Dispose releases.
            subscriptionSink.Add(investigationChangeUiService.InvestigationChanges.Subscribe(OnNextChanges));

            await investigationChangeUiService.LoadInvestigationChangesAsync(investigationId);

            // Only one stream is followed, matching the model type; an event tile tracks the
            // selected event, anything else the selected event data.
            subscriptionSink.Add(eventModel is InvestigationEventModel
                ? investigationStateUiService.SelectedEvent.Subscribe(OnNextSelectedEvent)
                : investigationStateUiService.SelectedEventData.Subscribe(OnNextSelectedEventData));

            await ShouldDisableAssignChangeButton();
        }

        /// <summary>
        /// Checks if the selected change is assigned to the current event or event data.
        /// </summary>
        private bool assignedToThis => CurrentEvent.InvestigationChanges.Any(x => x.InvestigationChangeId == SelectedInvestigationChangeId);

        /// <summary>
        /// Assigns the selected change to the current event or eventdata
        /// </summary>
        public async Task AssignSelectedChangeAsync()
        {
            await AssignInvestigationChangeAsync();
            await ShouldDisableAssignChangeButton();
        }

        /// <summary>
        /// Removes a change from the current event or eventdata
        /// </summary>
        public async Task RemoveChangeAssignmentAsync(InvestigationChangeModel barrier)
        {
            await RemoveChangeAsync(barrier);
            await ShouldDisableAssignChangeButton();
        }

        /// <summary>
        /// Removes the change.
        /// </summary>
        /// <param name="barrier">Change to remove.</param>
        public async Task RemoveChangeAsync(InvestigationChangeModel barrier)
        {
            if (barrier is null)
            {
                return;
            }

            if (CurrentEvent is InvestigationEventModel)
            {
                // A null result means the removal produced nothing to show, so selection and state
                // are left as they were.
                var result = await investigationChangeUiService.RemoveEventChangeAssignmentAsync(CurrentEvent.PK, barrier.InvestigationChangeId);
                if (result == null)
                {
                    return;
                }

                investigationStateUiService.SetSelectedEvent(result);
            }
            else
            {
                var result = await investigationChangeUiService.RemoveEventDataChangeAssignmentAsync(CurrentEvent.PK, barrier.InvestigationChangeId);
                if (result == null)
                {
                    return;
                }

                investigationStateUiService.SetSelectedEventData(result);
            }

            // Clearing the selection before ChangeCleared lets listeners reset the grid; the
            // refresh then reloads the investigation.
            SelectedInvestigationChangeId = null;
            ChangeCleared?.Invoke(this, EventArgs.Empty);
            await investigationStateUiService.RefreshInvestigationAsync();
        }

        /// <summary>
        /// Shows the description to user.
        /// </summary>
        public async Task ShowDescription(InvestigationChangeModel changeModel) => await cometModalUiService.ShowInvestigationChangeDescriptionModal(investigationId, changeModel.InvestigationChangeId);

        /// <summary>
        /// Update the description to user.
        /// </summary>
        public async Task UpdateDescription()
        {
            // Value throws if nothing is selected, so this must only be reached with a change
            // chosen.
            DescriptionChangeModel.InvestigationChangeId = SelectedInvestigationChangeId.Value;
            // Uses the state service's investigation id, not the one passed to InitAsync.
            DescriptionChangeModel.InvestigationId = investigationStateUiService.InvestigationId;

            await investigationChangeUiService.UpdateInvestigationChangeDescriptionAsync(DescriptionChangeModel);
        }

        /// <summary>
        /// Assigns the change to the current Event or EventData.
        /// </summary>
        private async Task AssignInvestigationChangeAsync()
        {
            // With no selection nothing is sent; ShouldDisableAssignChangeButton still runs
            // afterwards in AssignSelectedChangeAsync.
            if (SelectedInvestigationChangeId is null)
            {
                return;
            }

            if (CurrentEvent is InvestigationEventModel)
            {
                var result = await investigationChangeUiService.CreateEventChangeAssignmentAsync(CurrentEvent.PK, SelectedInvestigationChangeId.Value);
                if (result is null)
                {
                    return;
                }

                investigationStateUiService.SetSelectedEvent(result);
            }
            else
            {
                var result = await investigationChangeUiService.CreateEventDataChangeAssignmentAsync(CurrentEvent.PK, SelectedInvestigationChangeId.Value);
                if (result is null)
                {
                    return;
                }

                investigationStateUiService.SetSelectedEventData(result);
            }

            SelectedInvestigationChangeId = null;
            ChangeCleared?.Invoke(this, EventArgs.Empty);
            await investigationStateUiService.RefreshInvestigationAsync();
        }

        private void OnNextChanges(List<InvestigationChangeModel> changes) => InvestigationChanges = changes;

        /// <summary>
        /// Populates all changes when the event changes its state.
        /// </summary>
        private void OnNextSelectedEvent(InvestigationEventModel eventModel)
        {
            CurrentEvent = eventModel;
            UpdateHasAssignedChanges();
        }

        /// <summary>
        /// Populates all changes when the event data changes its state.
        /// </summary>
        private void OnNextSelectedEventData(InvestigationEventDataModel eventModel)
        {
            CurrentEvent = eventModel;
            UpdateHasAssignedChanges();
        }

        /// <summary>
        /// If an investigationChange is assigned to the CurrentEvent, 
        /// set HasAssignedChanges to true.
        /// </summary>
        private void UpdateHasAssignedChanges() => HasAssignedChanges = CurrentEvent?.InvestigationChanges?.Any() == true;

        /// <summary>
        /// Determines if the assign change button should be disabled.
        /// "assignedToThis" is used to determine if the selected
        /// change is assigned to this page.
        /// </summary>
        private async Task ShouldDisableAssignChangeButton()
        {
            if (uniqueEventChanges)
            {
                // Under unique assignment a change assigned anywhere else blocks it too; the
                // service call only runs when a change is selected, as || short-circuits.
                DisableAssignChange = !SelectedInvestigationChangeId.HasValue || await IsInvestigationChangeAssigned(SelectedInvestigationChangeId) || assignedToThis || IsReadOnly;

                if (DisableAssignChange)
                {
                    // The order sets the guidance: no selection gives the default text, assigned
                    // here names the tile type, otherwise assigned elsewhere or read-only gives
                    // the general message.
                    if (!SelectedInvestigationChangeId.HasValue)
                    {
                        AddChangeGuidanceString = defaultChangeGuidanceString;
                    }
                    else if (assignedToThis)
                    {
                        AddChangeGuidanceString = $"{SidGrid.ThisChangeAssigned} {tileType}";
                    }
                    else
                    {
                        AddChangeGuidanceString = SidGrid.ThisChangeAssignedEventOrEventData;
                    }
                }
                else
                {
                    AddChangeGuidanceString = string.Empty;
                }
            }
            else
            {
                // Without unique assignment only a change already on this node blocks assigning.
                DisableAssignChange = !SelectedInvestigationChangeId.HasValue || assignedToThis || IsReadOnly;

                if (DisableAssignChange)
                {
                    if (assignedToThis)
                    {
                        AddChangeGuidanceString = $"{SidGrid.ThisChangeAssigned} {tileType}";
                    }
                    else
                    {
                        // In this branch no selection or read-only shows no guidance, and an
                        // enabled button leaves the previous text unchanged.
                        AddChangeGuidanceString = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Checks if this change is assigned to any Event or EventData.
        /// </summary>
        private async Task<bool> IsInvestigationChangeAssigned(Guid? investigationBarrierId)
        {
            return await investigationChangeUiService.IsInvestigationChangeAssigned(investigationBarrierId);
        }

        public async Task HandleChangeSelection(Guid? selectedChangeId)
        {
            // The selection is stored first because the button check reads
            // SelectedInvestigationChangeId.
            SelectedInvestigationChangeId = selectedChangeId;
            await ShouldDisableAssignChangeButton();
        }
    }
}
