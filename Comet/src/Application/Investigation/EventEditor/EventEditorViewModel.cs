/*
 * Backs an event editor modal. Init stores the dialog reference and subscribes to the
 * selected-event and current-investigation streams. Those streams fill separate editable copies of
 * date, time, description and border colour, and cache the investigation's event list. Save checks
 * the typed date and time text, copies the editable values onto Event, runs EditContext validation
 * and persists through the event service. The caller learns what happened from one shared
 * EventEditorModalResult, whose flags are set along the way and handed back by CloseModal. Both
 * subscriptions live in a CompositeDisposable that Dispose releases.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Linq;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Calendars;
using Comet.Model.InvestigationEvent;
using Comet.ModalResults;
using Comet.Model.Investigation;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.DialogSystem;
using Comet.Helpers;
using Microsoft.JSInterop;
using Comet.Shared.Services.Interfaces;

namespace Comet.Application.Investigation.EventEditor
{
    using Common = Comet.Resources.Common.Common;
    using SidGrid = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

    public class EventEditorViewModel : ViewModelBase, IDisposable
    {
        //Services
        private readonly IInvestigationEventUiService investigationEventUiService;

        private readonly ICometModalUiService cometModalUiService;

        private readonly IInvestigationStateUiService investigationStateUiService;

        private readonly IJSRuntime jsRuntime;

        private readonly INavigationUiService navigationUiService;

        //Model
        private readonly EventEditorModalResult modalResult;

        /// <summary>
        /// Holds the two subscriptions made in Init, so disposing the view model stops further
        /// pushes from the state service.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        /// <summary>
        /// Set by UpdateCharsLeft as 75 minus the description length; for example, a 60-character
        /// description leaves 15.
        /// </summary>
        private int charsLeft;

        /// <summary>
        /// Raw text typed into the date input, captured by OnDateInput. While it is empty,
        /// focus-out skips validation.
        /// </summary>
        private string date;

        /// <summary>
        /// True means the date error message is hidden, that is, the date counts as valid. Save
        /// persists only when this flag and TimeMessageHidden are both true.
        /// </summary>
        private bool dateMessageHidden;

        private bool deleteVisible;

        private bool eventAttachmentsVisible;

        private bool eventBarriersVisible;

        private bool eventChangesVisible;

        private bool eventTasksVisible;

        /// <summary>
        /// Snapshot cloned in SetState before any edits. If validation fails in Save,
        /// RevertToOriginal hands it back through the modal result.
        /// </summary>
        private InvestigationEventModel originalEvent;

        private string barrierButtonLabel;

        private bool isReadOnly;

        private Guid investigationId;

        /// <summary>
        /// Events of the current investigation, used by DeleteAsync to find a neighbouring tile to
        /// scroll to after a deletion.
        /// </summary>
        private List<InvestigationEventModel> investigationEvents;

        /// <summary>
        /// Assigned in Init. CloseModal and both warning methods close through it, so Init has to
        /// run before any of them.
        /// </summary>
        private ModalDialogReference modalDialogReference;

        private InvestigationEventModel selectedEvent;

        //Presentational

        public Dictionary<string, object> DescriptionTextBoxAtt = new()
        {
            { "maxlength", 75.ToString() },
        };

        /// <summary>
        /// EventDate, EventTime, EventDescription and EventBorderColor are editable copies. They
        /// reach Event only in SaveState, so edits stay off the model until Save.
        /// </summary>
        private DateTime? eventDate;

        private DateTime? eventTime;

        private string eventDescription;

        private string eventBorderColor;

        /// <summary>
        /// Colour swatches offered under a single "Custom" group.
        /// </summary>
        public Dictionary<string, string[]> CustomColors { get; } =
            new () { { "Custom", new[] { "#008000", "#0000ff", "#ffff00", "#ff00ff", "#1e90ff", "#ffa500" } } };

        private string time;

        private bool timeMessageHidden;

        private bool isOnSidGrid;

        public EventEditorViewModel(IInvestigationStateUiService investigationStateUiService,
            IInvestigationEventUiService investigationEventUiService,
            ICometModalUiService cometModalUiService,
            IJSRuntime jsRuntime,
            INavigationUiService navigationUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.investigationEventUiService = investigationEventUiService;
            this.cometModalUiService = cometModalUiService;
            this.jsRuntime = jsRuntime;
            this.navigationUiService = navigationUiService;
            // Created once per view model, so the flags set by Save and by the evidence-mode
            // methods accumulate until the modal closes with this result.
            modalResult = new EventEditorModalResult();
        }

        public int CharsLeft
        {
            get => charsLeft;
            set => SetValue(ref charsLeft, value);
        }

        public string Date
        {
            get => date;
            set => SetValue(ref date, value);
        }

        public bool DateMessageHidden
        {
            get => dateMessageHidden;
            set => SetValue(ref dateMessageHidden, value);
        }

        public bool DeleteVisible
        {
            get => deleteVisible;
            set => SetValue(ref deleteVisible, value);
        }

        public InvestigationEventModel Event
        {
            get => selectedEvent;
            set => SetValue(ref selectedEvent, value, true);
        }

        public DateTime? EventDate
        {
            get => eventDate;
            set => SetValue(ref eventDate, value);
        }

        public DateTime? EventTime
        {
            get => eventTime;
            set => SetValue(ref eventTime, value);
        }

        public string EventDescription
        {
            get => eventDescription;
            set => SetValue(ref eventDescription, value);
        }

        public string EventBorderColor
        {
            get => eventBorderColor;
            set => SetValue(ref eventBorderColor, value);
        }

        public bool EventAttachmentsVisible
        {
            get => eventAttachmentsVisible;
            set => SetValue(ref eventAttachmentsVisible, value);
        }

        public bool EventBarriersVisible
        {
            get => eventBarriersVisible;
            set => SetValue(ref eventBarriersVisible, value);
        }

        public bool EventChangesVisible
        {
            get => eventChangesVisible;
            set => SetValue(ref eventChangesVisible, value);
        }

        public EditContext EventEditContext { get; private set; }

        public bool EventTasksVisible
        {
            get => eventTasksVisible;
            set => SetValue(ref eventTasksVisible, value);
        }

        public Guid InvestigationId
        {
            get => investigationId;
            set => SetValue(ref investigationId, value);
        }

        public string Time
        {
            get => time;
            set => SetValue(ref time, value);
        }

        public bool TimeMessageHidden
        {
            get => timeMessageHidden;
            set => SetValue(ref timeMessageHidden, value);
        }

        public bool IsOnSidGrid
        {
            get => isOnSidGrid;
            set => SetValue(ref isOnSidGrid, value);
        }

        public string BarrierButtonLabel
        {
            get => barrierButtonLabel;
            set => SetValue(ref barrierButtonLabel, value);
        }

        public bool IsReadOnly
        {
            get => isReadOnly;
            set => SetValue(ref isReadOnly, value);
        }

        /// <summary>
        /// Computed on every read from IsOnSidGrid and IsReadOnly; for example, on the grid and
        /// editable it gives false.
        /// </summary>
        public bool IsNotOnSidGridOrReadOnly => !IsOnSidGrid || IsReadOnly;

        public bool IsCometFactorOrReadOnly
            => Event?.IsCometFactor == true || IsReadOnly;

        public bool IsCometFactorOrReadOnlyOrNotOnSidGrid
            => Event?.IsCometFactor == true || IsReadOnly || !IsOnSidGrid;

        /// <summary>
        /// With no Event, Event?.IsCometFactor == false is false, so the result rests on IsReadOnly
        /// alone.
        /// </summary>
        public bool IsNotCometFactorOrIsReadOnly
            => Event?.IsCometFactor == false || IsReadOnly;

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        /// <summary>
        /// Flags and validation state are reset before subscribing, so any event pushed by the
        /// subscriptions lands in a cleared editor.
        /// </summary>
        public void Init(ModalDialogReference modalDialogReference, bool isReadOnly, bool isOnSidGrid)
        {
            IsReadOnly = isReadOnly;
            IsOnSidGrid = isOnSidGrid;
            ClearValidation();
            this.modalDialogReference = modalDialogReference;
            subscriptionSink.Add(investigationStateUiService.SelectedEvent
                .Subscribe(OnNextEvent));
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        }

        /// <summary>
        /// Hides both messages and empties the raw text, so a fresh editor shows no errors and
        /// focus-out does not validate until something is typed.
        /// </summary>
        public void ClearValidation()
        {
            DateMessageHidden = true;
            TimeMessageHidden = true;
            Date = "";
            Time = "";
        }

        /**************ON DATE CHANGED*******************/
        public void DateValueChanged(ChangedEventArgs<DateTime?> args)
        {
            // Only picking a value hides the message; clearing the picker leaves the message state
            // as it is.
            if (args.Value.HasValue)
            {
                DateMessageHidden = true;
            }
        }

        /**************ON CLICK******************/
        public void EnableSelectEvidenceMode()
        {
            investigationStateUiService.SetEvidenceMode(true);
            modalResult.EvidenceModeChanged = true;
            CloseModal();
        }

        /// <summary>
        /// The incident flag is set on Event before Save, so it goes through the same validation
        /// and, if that passes, is persisted with the other fields.
        /// </summary>
        public async Task MarkIncident()
        {
            bool answer = await cometModalUiService.ConfirmYesNoAsync(
                Common.Warning,
                SidGrid.MarkIncidentMes);
            if (answer)
            {
                Event.IsIncident = true;
                await Save();
            }
        }

        public void OnDateFocusOut(FocusEventArgs args)
        {
            // Validation on focus-out runs only when text was typed. Leaving an untouched field
            // keeps its error hidden.
            if (!string.IsNullOrEmpty(Date))
            {
                ValidateDateField();
            }
        }

        public void OnDateInput(ChangeEventArgs args)
        {
            Date = args.Value.ToString();
        }

        public void OnNextEvent(InvestigationEventModel investigationEventModel)
        {
            // A null push is ignored, so the editor keeps the previous event.
            if (investigationEventModel == null) return;

            SetState(investigationEventModel);

            // Event edit context
            EventEditContext = new EditContext(Event);
            UpdateCharsLeft(EventDescription);
        }

        private void SetState(InvestigationEventModel investigationEventModel)
        {
            // Cloned before the editable copies are filled, so the snapshot reflects the stored
            // state.
            originalEvent = investigationEventModel.Clone();
            Event = investigationEventModel;
            EventDate = investigationEventModel.Date;
            EventTime = investigationEventModel.DateAndTime;
            EventDescription = investigationEventModel.Description;
            EventBorderColor = investigationEventModel.BorderColor;
        }

        public void OnNextInvestigation(InvestigationModel investigationModel)
        {
            // Cached for navigation to the SID grid and for neighbour lookup in DeleteAsync.
            InvestigationId = investigationModel.InvestigationId;
            investigationEvents = investigationModel.InvestigationEvents;
            BarrierButtonLabel = investigationModel.BarrierButtonLabel;
        }

        public void OnTimeFocusOut(FocusEventArgs args)
        {
            if (!string.IsNullOrEmpty(Time))
            {
                ValidateTimeField();
            }
        }

        public void OnTimeInput(ChangeEventArgs args)
        {
            Time = args.Value.ToString();
        }

        public async Task RefreshEvent()
        {
            if (Event is not null)
            {
                // Reloads by id. If the service returns null, Event becomes null and the previous
                // EditContext stays in place.
                Event = await investigationEventUiService.GetAsync(Event.InvestigationEventId);
                if (Event is not null)
                {
                    EventEditContext = new EditContext(Event);
                }
            }
        }

        public async Task Save()
        {
            // The raw-text checks run first. If either fails, nothing is copied onto Event and
            // nothing is saved.
            ValidateDateField();
            ValidateTimeField();
            if (DateMessageHidden && TimeMessageHidden)
            {
                // Must come before EditContext.Validate, because the context validates the Event
                // object, not the editable copies.
                SaveState();
                if (EventEditContext.Validate())
                {
                    // On success the event is persisted, the result is flagged as modified and
                    // evidence mode is switched off. Save itself does not close the modal.
                    await investigationEventUiService.SaveAsync(Event);
                    modalResult.EventModified = true;
                    SetEvidenceModeOff();
                }
                else
                {
                    // Only the result receives the snapshot. Event keeps the edited values.
                    RevertToOriginal();
                }
            }
        }

        private void SaveState()
        {
            Event.Date = EventDate;
            Event.DateAndTime = EventTime;
            Event.Description = EventDescription;
            Event.BorderColor = EventBorderColor;
        }

        public async Task DeleteAsync()
        {
            bool answer = await cometModalUiService.ConfirmYesNoAsync(
                SidGrid.DeleteEventData,
                SidGrid.DeleteEventDataMes);
            if (!answer)
            {
                return;
            }

            // The modal closes before the deletion runs, so the result is delivered whatever the
            // service call does.
            CloseModal();

            var nearestEventId = Guid.Empty;

            // A neighbour is picked only when at least two events exist, which guarantees that
            // index 1 exists. The first event maps to the next one, any other to the previous one.
            // For example, deleting index 2 of three scrolls to index 1.
            if (investigationEvents?.Any() == true && investigationEvents.Count > 1)
            {
                var position = investigationEvents.IndexOf(Event);
                var nearestPosition = position == 0 ? 1 : position - 1;
                nearestEventId = investigationEvents[nearestPosition].InvestigationEventId;
            }

            await investigationEventUiService.DeleteAsync(Event.InvestigationEventId);

            if (nearestEventId != Guid.Empty)
            {
                // Calls a page script that scrolls the grid to the neighbouring tile after the
                // deletion.
                await jsRuntime.InvokeVoidAsync("scrollToSidGridTile", nearestEventId);
            }
        }

        public void SetEvidenceModeOff()
        {
            investigationStateUiService.SetEvidenceMode(false);
            // EvidenceModeChanged is set to true even when turning the mode off, so the caller
            // sees a change either way.
            modalResult.EvidenceModeChanged = true;
        }

        public async Task ShowCometFactorEventModalAsync()
        {
            // Publishes Event as the selected event before opening the other modal, so that modal
            // can read it from the state service.
            investigationStateUiService.SetSelectedEvent(Event);
            await cometModalUiService.ShowCometFactorEventModal(false);
        }

        public void TimeValueChanged(ChangeEventArgs<DateTime?> args)
        {
            if (args.Value.HasValue)
            {
                TimeMessageHidden = true;
            }
        }

        public void ToggleDelete()
        {
            DeleteVisible = !DeleteVisible;
        }

        public void ToggleEventAttachments()
        {
            EventAttachmentsVisible = !EventAttachmentsVisible;
        }

        public void ToggleEventBarriers()
        {
            EventBarriersVisible = !EventBarriersVisible;
        }

        public void ToggleEventChanges()
        {
            EventChangesVisible = !EventChangesVisible;
        }

        public void ToggleTasks()
        {
            EventTasksVisible = !EventTasksVisible;
        }

        public void OnDescriptionChanged(ChangeEventArgs args)
        {
            if (args.Value != null)
            {
                var text = (string)args.Value;
                UpdateCharsLeft(text);
            }
        }

        private void UpdateCharsLeft(string text)
        {
            // The 75 matches the maxlength attribute in DescriptionTextBoxAtt.
            CharsLeft = 75 - text.Length;
        }

        public void ValidateDateField()
        {
            // The helper checks the raw text together with the parsed picker value. A true result
            // hides the message.
            DateMessageHidden = DateTimeValidationHelper.IsValidDate(Date, EventDate);
        }

        public void ValidateTimeField()
        {
            TimeMessageHidden = DateTimeValidationHelper.IsValidTime(Time, EventTime);
        }

        /**************MODAL SERVICE******************/
        public void CloseModal() => modalDialogReference.Close(ModalDialogResult.Ok(modalResult));

        /// <summary>
        /// On confirmation, the selected event and evidence mode are pushed to the state service
        /// before navigating. The dialog closes without a result, so the modalResult flags are not
        /// delivered on this path.
        /// </summary>
        public async Task ShowEvidenceSelectionWarning()
        {
            var answer = await cometModalUiService.ConfirmYesNoAsync(SidGrid.GoBackSIDGrid,
                SidGrid.SelectGoBackSIDGridMes);
            if (answer)
            {
                investigationStateUiService.SetSelectedEvent(Event);
                investigationStateUiService.SetEvidenceMode(true);
                modalDialogReference.Close();
                navigationUiService.NavigateToSidGrid(investigationId, false, false);
            }
        }

        /// <summary>
        /// Same as the evidence path, but it neither selects the event nor changes evidence mode.
        /// </summary>
        public async Task ShowDeleteSelectionWarning()
        {
            var answer = await cometModalUiService.ConfirmYesNoAsync(SidGrid.GoBackSIDGrid,
                SidGrid.DeleteGoBackSIDGridMes);
            if (answer)
            {
                modalDialogReference.Close();
                navigationUiService.NavigateToSidGrid(investigationId, false, false);
            }
        }

        /// <summary>
        /// Called only from Save when EditContext validation fails.
        /// </summary>
        private void RevertToOriginal()
        {
            modalResult.Event = originalEvent;
        }
    }
}
