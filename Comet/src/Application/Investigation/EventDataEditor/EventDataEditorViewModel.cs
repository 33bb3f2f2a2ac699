/*
 * Backs a modal dialog that edits one piece of investigation event data: its description, its
 * border colour and, for comet factors, its linked evidence. Init stores the dialog reference and
 * subscribes to the investigation state service, which then pushes the selected event data and the
 * current investigation into this object. Edits go into separate description and colour properties
 * and are only copied onto the model by Save, just before validation. Save, delete and the
 * evidence-mode actions record flags in a single result object, which is handed back when the
 * dialog closes. Dispose ends the subscriptions.
 */
namespace Comet.Application.Investigation.EventDataEditor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Threading.Tasks;

    using Comet.Application.Investigation.Services.Interfaces;
    using Comet.DialogSystem;
    using Comet.ModalResults;
    using Comet.Model.Investigation;
    using Comet.Model.InvestigationEvent;
    using Comet.Model.InvestigationEventData;
    using Comet.Services.Interface;
    using Comet.Shared.Abstractions;
    using Comet.Shared.Services.Interfaces;

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.JSInterop;

    public class EventDataEditorViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Shows yes/no confirmations and the comet factor modal.
        /// </summary>
        private readonly ICometModalUiService cometModalUiService;
        private readonly IInvestigationEventDataUiService investigationEventDataUiService;

        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IJSRuntime jsRuntime;
        private readonly INavigationUiService navigationUiService;

        /// <summary>
        /// Holds both subscriptions made in Init, so that one Dispose call ends them together.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new ();

        /// <summary>
        /// Collects flags across the dialog's lifetime and is returned to the caller by CloseModal.
        /// It is created once in the constructor, so flags set by Save or by evidence-mode changes
        /// stay set.
        /// </summary>
        private readonly EventDataEditorModalResult modalResult;

        /// <summary>
        /// Attributes splatted onto the description input. The limit of 135 must match the constant
        /// in UpdateCharsLeft, or the counter and the input would disagree.
        /// </summary>
        public Dictionary<string, object> DescriptionTextBoxAtt = new()
        {
            { "maxlength", 135.ToString() },
        };

        private int charsLeft;

        /// <summary>
        /// Colour picker palette, exposed under a single "Custom" key.
        /// </summary>
        public Dictionary<string, string[]> CustomColors { get; } = new()
        {
            { "Custom", new[] { "#008000", "#0000ff", "#ffff00", "#ff00ff", "#1e90ff", "#ffa500" } }
        };

        private bool isSidChart;

        private bool eventAttachmentsVisible;
        private bool eventBarriersVisible;
        private bool eventChangesVisible;
        /// <summary>
        /// The model bound to the EditContext. The description and border colour are edited through
        /// separate fields until SaveState copies them back.
        /// </summary>
        private InvestigationEventDataModel eventData;
        private string eventDataBorderColor;
        private string eventDataDescription;
        private bool eventTasksVisible;
        private Guid investigationId;

        private ModalDialogReference modalDialogReference;
        private bool isOnSidGrid;
        private bool isEvidenceSelectionDisabled;
        private string barrierButtonLabel;
        private bool isReadOnly;
        private List<InvestigationEventModel> investigationEvents;

        public EventDataEditorViewModel(
            IInvestigationStateUiService investigationStateUiService,
            IInvestigationEventDataUiService investigationEventDataUiService,
            ICometModalUiService cometModalUiService,
            IJSRuntime jsRuntime,
            INavigationUiService navigationUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.investigationEventDataUiService = investigationEventDataUiService;
            this.cometModalUiService = cometModalUiService;
            this.jsRuntime = jsRuntime;
            this.navigationUiService = navigationUiService;
            this.modalResult = new EventDataEditorModalResult();
        }

        public int CharsLeft
        {
            get => this.charsLeft;
            set => this.SetValue(ref this.charsLeft, value);
        }

        public bool IsSidChart
        {
            get => this.isSidChart;
            set => this.SetValue(ref this.isSidChart, value);
        }


        public bool EventAttachmentsVisible
        {
            get => this.eventAttachmentsVisible;
            set => this.SetValue(ref this.eventAttachmentsVisible, value);
        }

        public bool EventBarriersVisible
        {
            get => this.eventBarriersVisible;
            set => this.SetValue(ref this.eventBarriersVisible, value);
        }

        public bool EventChangesVisible
        {
            get => this.eventChangesVisible;
            set => this.SetValue(ref this.eventChangesVisible, value);
        }

        public InvestigationEventDataModel EventData
        {
            get => this.eventData;
            set => this.SetValue(ref this.eventData, value);
        }

        public string EventDataBorderColor
        {
            get => this.eventDataBorderColor;
            set => this.SetValue(ref this.eventDataBorderColor, value);
        }

        public string EventDataDescription
        {
            get => this.eventDataDescription;
            set => this.SetValue(ref this.eventDataDescription, value);
        }

        /// <summary>
        /// Rebuilt whenever EventData is replaced, because an EditContext is tied to the model
        /// instance it was created with.
        /// </summary>
        public EditContext EventEditContext { get; private set; }

        public bool EventTasksVisible
        {
            get => this.eventTasksVisible;
            set => this.SetValue(ref this.eventTasksVisible, value);
        }

        public Guid InvestigationId
        {
            get => this.investigationId;
            set => this.SetValue(ref this.investigationId, value);
        }

        public bool IsOnSidGrid
        {
            get => this.isOnSidGrid;
            set => this.SetValue(ref this.isOnSidGrid, value);
        }

        public bool IsEvidenceSelectionDisabled
        {
            get => this.isEvidenceSelectionDisabled;
            set => this.SetValue(ref this.isEvidenceSelectionDisabled, value);
        }

        public string BarrierButtonLabel
        {
            get => this.barrierButtonLabel;
            set => this.SetValue(ref this.barrierButtonLabel, value);
        }

        public bool IsReadOnly
        {
            get => this.isReadOnly;
            set => this.SetValue(ref this.isReadOnly, value);
        }

        /// <summary>
        /// Derived from two notifying properties, so it reflects their current values whenever it
        /// is read.
        /// </summary>
        public bool IsSidChartOrReadOnly => this.IsSidChart || this.IsReadOnly;

        public bool IsNotOnSidGridOrReadOnly => !this.IsOnSidGrid || this.IsReadOnly;

        public void Dispose()
        {
            this.subscriptionSink?.Dispose();
        }

        /// <summary>
        /// Must be called before any action that closes the dialog, since modalDialogReference is
        /// only set here.
        /// </summary>
        public void Init(ModalDialogReference modalDialogReference, bool isReadOnly, bool isOnSidGrid)
        {
            this.modalDialogReference = modalDialogReference;
            this.IsReadOnly = isReadOnly;
            this.IsOnSidGrid = isOnSidGrid;

            this.subscriptionSink.Add(
                this.investigationStateUiService.SelectedEventData.Subscribe(this.OnNextEventData));

            this.subscriptionSink.Add(
                this.investigationStateUiService.CurrentInvestigation.Subscribe(this.OnNextInvestigation));

            // Runs after both subscriptions so it reads the eventData that OnNextEventData stored.
            // A null IsCometFactor counts as false, which disables evidence selection, as does
            // read-only mode.
            this.IsEvidenceSelectionDisabled = !this.eventData.IsCometFactor.GetValueOrDefault() || this.IsReadOnly;
        }

        /// <summary>
        /// Fired on each keystroke. A null value leaves the counter unchanged.
        /// </summary>
        public void OnDescriptionChanged(ChangeEventArgs args)
        {
            if (args.Value == null)
            {
                return;
            }

            var description = (string)args.Value;
            this.UpdateCharsLeft(description);
        }

        /// <summary>
        /// Null pushes are ignored, so the editor keeps its last data. For a real value, SetState
        /// fills both the model and the edit buffers, then a new EditContext and counter are built
        /// from the incoming description.
        /// </summary>
        public void OnNextEventData(InvestigationEventDataModel investigationEventDataModel)
        {
            if (investigationEventDataModel != null)
            {
                this.SetState(investigationEventDataModel);
                this.EventEditContext = new EditContext(this.EventData);
                this.UpdateCharsLeft(this.EventData.Description);
            }
        }

        /// <summary>
        /// IsSidChart uses an exact, case-sensitive comparison with SIDType. The event list is kept
        /// for DeleteAsync to choose a scroll target.
        /// </summary>
        public void OnNextInvestigation(InvestigationModel investigationModel)
        {
            this.InvestigationId = investigationModel.InvestigationId;
            this.IsSidChart = investigationModel.SIDType == "CRT";
            this.investigationEvents = investigationModel.InvestigationEvents;
            this.BarrierButtonLabel = investigationModel.BarrierButtonLabel;
        }

        /// <summary>
        /// Reloads the model by its id and rebuilds the edit context. Only EventData is replaced;
        /// EventDataDescription and EventDataBorderColor keep their current values.
        /// </summary>
        public async Task RefreshEvent()
        {
            if (this.EventData != null)
            {
                this.EventData = await this.investigationEventDataUiService.GetAsync(this.EventData.InvestigationEventDataId);
                this.EventEditContext = new EditContext(this.EventData);
            }
        }

        /// <summary>
        /// Comet factors take their evidence ids from a snapshot of the state service's current
        /// evidence. The edited fields are copied onto the model before validation, so the
        /// validator sees them. Only when validation passes is the model saved, the modified flag
        /// set and evidence mode switched off.
        /// </summary>
        public async Task Save()
        {
            if (this.EventData.IsCometFactor == true)
            {
                this.EventData.EvidenceIds = this.investigationStateUiService.Evidence.ToList();
            }

            this.SaveState();

            if (this.EventEditContext.Validate())
            {
                await this.investigationEventDataUiService.SaveAsync(this.EventData);
                this.modalResult.EventDataModified = true;
                this.SetEvidenceModeOff();
            }
        }

        /// <summary>
        /// Always closes with an Ok result carrying modalResult, so the caller can read which flags
        /// were set.
        /// </summary>
        public void CloseModal()
        {
            this.modalDialogReference.Close(ModalDialogResult.Ok(this.modalResult));
        }

        /// <summary>
        /// After confirmation, the dialog closes first. The method then works out which SID grid
        /// tile to scroll to, deletes the data and scrolls to that tile.
        /// </summary>
        public async Task DeleteAsync()
        {
            var isConfirmed =
                await this.cometModalUiService.ConfirmYesNoAsync(
                    Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.DeleteSupportingDataQ,
                    Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.DeleteSupportingDataQMes);

            if (isConfirmed)
            {
                this.CloseModal();

                // Finds the event whose data list contains the current model. Without a loaded
                // event list this is null.
                var previousEvent = this.investigationEvents?.Where(x => x.InvestigationEventDatas.Contains(this.EventData)).FirstOrDefault();

                var scrollToId = Guid.Empty;
                if (previousEvent?.InvestigationEventDatas?.Any() == true)
                {
                    // Picks the entry before the deleted one, clamped at 0. For example, deleting
                    // B from [A, B, C] gives index 0, which is A.
                    var indexOfData = Math.Max(previousEvent.InvestigationEventDatas.IndexOf(this.EventData) - 1, 0);
                    // If the deleted item is the event's only entry, the event itself becomes the
                    // target, because no sibling data remains.
                    var supportingData = previousEvent.InvestigationEventDatas.Count == 1 ? previousEvent.InvestigationEventId : previousEvent.InvestigationEventDatas[indexOfData].InvestigationEventDataId;
                    scrollToId = supportingData;
                }
                else
                {
                    // Reached when no containing event was found (Guid.Empty) or when the event
                    // has an empty data list (the event's own id).
                    scrollToId = previousEvent?.InvestigationEventId ?? Guid.Empty;
                }

                await this.investigationEventDataUiService.DeleteAsync(this.EventData.InvestigationEventDataId);
                // Runs after the delete has been awaited, and passes the target id to a page-level
                // JavaScript function.
                await this.jsRuntime.InvokeVoidAsync("scrollToSidGridTile", scrollToId);
            }
        }

        /// <summary>
        /// Switches evidence mode on, records the change and closes the dialog with the result.
        /// </summary>
        public void EnableSelectEvidenceMode()
        {
            this.investigationStateUiService.SetEvidenceMode(true);
            this.modalResult.EvidenceModeChanged = true;
            this.CloseModal();
        }

        /// <summary>
        /// Also called from Save after a successful save. It marks EvidenceModeChanged even when
        /// the mode was already off.
        /// </summary>
        public void SetEvidenceModeOff()
        {
            this.investigationStateUiService.SetEvidenceMode(false);
            this.modalResult.EvidenceModeChanged = true;
        }

        /// <summary>
        /// Publishes the current model as the selected event data before the comet factor modal
        /// opens.
        /// </summary>
        public async Task ShowCometFactorEventModalAsync()
        {
            this.investigationStateUiService.SetSelectedEventData(this.EventData);
            await this.cometModalUiService.ShowCometFactorEventModal(true);
        }

        public void ToggleEventAttachments()
        {
            this.EventAttachmentsVisible = !this.EventAttachmentsVisible;
        }

        public void ToggleEventBarriers()
        {
            this.EventBarriersVisible = !this.EventBarriersVisible;
        }

        public void ToggleEventChanges()
        {
            this.EventChangesVisible = !this.EventChangesVisible;
        }

        public void ToggleTasks()
        {
            this.EventTasksVisible = !this.EventTasksVisible;
        }

        /// <summary>
        /// Copies the edit buffers onto the bound model. It is the only place edited text and
        /// colour reach EventData.
        /// </summary>
        private void SaveState()
        {
            this.EventData.Description = this.EventDataDescription;
            this.EventData.BorderColor = this.EventDataBorderColor;
        }

        private void SetState(InvestigationEventDataModel investigationEventDataModel)
        {
            this.EventData = investigationEventDataModel;
            this.EventDataDescription = investigationEventDataModel.Description;
            this.EventDataBorderColor = investigationEventDataModel.BorderColor;
        }

        /// <summary>
        /// The counter is 135 minus the text length, with null counted as empty. For example,
        /// "Hello" gives 130 and null gives 135.
        /// </summary>
        private void UpdateCharsLeft(string text)
        {
            this.CharsLeft = 135 - (text?.Length ?? 0);
        }

        /// <summary>
        /// After confirmation, re-selects this event data and turns on evidence mode, then closes
        /// without a result and navigates to the SID grid for this investigation.
        /// </summary>
        public async Task ShowEvidenceSelectionWarning()
        {
            var isConfirmed =
                await this.cometModalUiService.ConfirmYesNoAsync(
                    Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.GoBackSIDGrid,
                    Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.SelectGoBackSIDGridMes);

            if (isConfirmed)
            {
                this.investigationStateUiService.SetSelectedEventData(this.eventData);
                this.investigationStateUiService.SetEvidenceMode(true);
                this.modalDialogReference.Close();
                this.navigationUiService.NavigateToSidGrid(this.investigationId, false, false);
            }
        }


        /// <summary>
        /// Same confirmation-and-navigate flow as ShowEvidenceSelectionWarning with a
        /// delete-specific message, but it changes neither the selection nor the evidence mode.
        /// </summary>
        public async Task ShowDeleteSelectionWarning()
        {
            var isConfirmed =
                await this.cometModalUiService.ConfirmYesNoAsync(
                    Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.GoBackSIDGrid,
                    Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid.DeleteGoBackSIDGridMes);

            if (isConfirmed)
            {
                this.modalDialogReference.Close();
                this.navigationUiService.NavigateToSidGrid(this.investigationId, false, false);
            }
        }
    }
}
