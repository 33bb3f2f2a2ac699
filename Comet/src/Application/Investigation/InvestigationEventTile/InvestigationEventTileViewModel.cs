/*
 * Drives one event tile in an investigation: SetParameters loads an InvestigationEventModel, and
 * SelectedHandler turns menu keys into edit, insert, incident, comet factor, opt-out, evidence and
 * delete actions. Most actions that change the event only run when the tile is on the SID grid.
 * Elsewhere they ask whether to go back to the SID grid and navigate if the user agrees.
 * Selection, evidence mode and the selected event live in the shared investigation state service,
 * and modals are opened only after the selected event has been stored there. Saves and deletes go
 * through the event UI service.
 */
using Comet.Application.ViewModels;
using Comet.Common.Settings;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationDocument;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationTask;
using Comet.ModalResults;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.Services.Interface;
using Comet.Shared.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using System.Linq;
using System.Threading.Tasks;
using static Comet.Services.Interface.ICometModalUiService;

namespace Comet.Application.Investigation.InvestigationEventTile
{
    using SidGrid = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

    public partial class InvestigationEventTileViewModel(
        IInvestigationEventUiService investigationEventUiService,
        Services.Interfaces.IInvestigationStateUiService investigationStateUiService,
        IOptionsMonitor<CometSettings> cometSettings,
        ICometModalUiService cometModalUiService,
        INavigationUiService navigationUiService,
        IJSRuntime jSRuntime,
        IToastUiService toastUiService) : ViewModels.InvestigationTileViewModelBase(investigationStateUiService, cometSettings, cometModalUiService)
    {
        private readonly IInvestigationEventUiService investigationEventUiService = investigationEventUiService;
        private readonly INavigationUiService navigationUiService = navigationUiService;
        private readonly Services.Interfaces.IInvestigationStateUiService investigationStateUiService = investigationStateUiService;
        private readonly ICometModalUiService cometModalUiService = cometModalUiService;
        private readonly IToastUiService toastUiService = toastUiService;
        private readonly IJSRuntime jsRuntime = jSRuntime;
        /// <summary>
        /// Stays null until SetParameters runs, and InputId, Target, BorderColorAtt and the JS
        /// helpers all read it, so they must not be used before SetParameters.
        /// </summary>
        private InvestigationEventModel eventModel;
        private bool isEvidenceSelectionDisabled;
        private bool isIncidentAssignmentDisabled;
        /// <summary>
        /// DeleteAsync and ToggleEvidenceMode read this field directly, while the other methods
        /// read IsOnSidGrid, which returns the same value.
        /// </summary>
        private bool isOnSidGrid = false;
        /// <summary>
        /// Optional callback supplied through Init and invoked only by the "thirdpartyoptout" key;
        /// when it is null that key does nothing.
        /// </summary>
        private EventCallback<InvestigationCometFactorModel>? onUpdateCometFactorOptOut;

        #region Public Properties

        public System.Collections.Generic.Dictionary<string, object> IncidentAtt = new() { { "style", "border: 2px solid #ff0d0d !important;" } };
        /// <summary>
        /// Keeps the text box input to the same 75 characters as Limit.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> TextBoxAtt = new() { { "maxlength", "75" } };
        /// <summary>
        /// Builds a new dictionary on every read, so a changed BorderColor takes effect on the next
        /// render; for example, BorderColor "red" gives "border: 2px solid red !important;".
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> BorderColorAtt => new() { { "style", "border: 2px solid " + GetBorderColorOrDefault() + " !important;" } };

        /// <summary>
        /// Uses the same id format that Focus and Blur build inline, so the three must stay in
        /// step.
        /// </summary>
        public string InputId => $"input-{eventModel.InvestigationEventId}";

        private System.Collections.Generic.List<InvestigationDocumentModel> investigationDocuments = [];
        public System.Collections.Generic.List<InvestigationDocumentModel> InvestigationDocuments
        {
            get => investigationDocuments;
            set => SetValue(ref investigationDocuments, value);
        }

        private System.Collections.Generic.List<InvestigationTaskModel> investigationTasks = [];
        public System.Collections.Generic.List<InvestigationTaskModel> InvestigationTasks
        {
            get => investigationTasks;
            set => SetValue(ref investigationTasks, value);
        }

        public bool IsEvidenceSelectionDisabled
        {
            get => isEvidenceSelectionDisabled;
            set => SetValue(ref isEvidenceSelectionDisabled, value);
        }

        public bool IsIncidentAssignmentDisabled
        {
            get => isIncidentAssignmentDisabled;
            set => SetValue(ref isIncidentAssignmentDisabled, value);
        }

        public InvestigationEventModel EventModel
        {
            get => eventModel;
            set => SetValue(ref eventModel, value, raisePropertyChanged: true);
        }

        public bool IsOnSidGrid
        {
            get => isOnSidGrid;
            set => SetValue(ref isOnSidGrid, value, raisePropertyChanged: true);
        }

        public override int Limit => 75;
        /// <summary>
        /// For example, an event id of 42 gives "#42".
        /// </summary>
        public string Target => $"#{eventModel.InvestigationEventId}";
        #endregion Public Properties

        #region Public Methods
        
        /// <summary>
        /// Sets IsIncident only after the user presses OK and then saves the current description,
        /// so a blank description stops the save with a warning.
        /// </summary>
        public async Task ConfirmSetAsIncidentAsync()
        {
            if (await cometModalUiService.ConfirmOkCancel(Comet.Resources.Common.Common.Warning, SidGrid.MarkIncidentMes))
            {
                EventModel.IsIncident = true;
                await SaveAsync(EventModel.Description);
            }
        }

        /// <summary>
        /// Off the SID grid nothing is deleted and the user is only offered navigation; on the grid
        /// a Yes/No confirmation must pass before the service deletes by event id.
        /// </summary>
        public async Task DeleteAsync()
        {
            if (!isOnSidGrid)
            {
                await ShowDeleteSelectionWarning();
            }
            else
            {
                bool confirm = await cometModalUiService.ConfirmYesNoAsync(SidGrid.DeleteEventData, SidGrid.DeleteEventDataMes);
                if (!confirm) return;

                await investigationEventUiService.DeleteAsync(EventModel.InvestigationEventId);
            }
        }

        public async Task ShowDeleteSelectionWarning()
        {
            bool goToSidGrid = await cometModalUiService.ConfirmYesNoAsync(SidGrid.GoBackSIDGrid, SidGrid.DeleteGoBackSIDGridMes);

            if (goToSidGrid)
            {
                navigationUiService.NavigateToSidGrid(InvestigationId, false, false);
            }
        }
    
        /// <summary>
        /// The flags and the callback are stored first, and the parameterless base Init() runs
        /// last.
        /// </summary>
        public void Init(bool readOnlyMode, bool isOnSidGrid, EventCallback<InvestigationCometFactorModel>? onUpdateCometFactorOptOut = null)
        {
            IsReadOnly = readOnlyMode;
            IsOnSidGrid = isOnSidGrid;
            this.onUpdateCometFactorOptOut = onUpdateCometFactorOptOut;
            Init();
        }

        public void SetParameters(InvestigationEventModel eventModel)
        {
            SetEventModel(eventModel);
        }

        private void SetEventModel(InvestigationEventModel eventModel)
        {
            EventModel = eventModel;

            // Only documents and tasks with no InvestigationEventDataId are kept for the tile.
            // When the model's list is null or empty the previous list stays unchanged.
            if (eventModel.InvestigationDocuments?.Any() == true)
            {
                InvestigationDocuments = eventModel.InvestigationDocuments.Where(x => x.InvestigationEventDataId == null).ToList();
            }

            if (eventModel.InvestigationTasks?.Any() == true)
            {
                InvestigationTasks = eventModel.InvestigationTasks.Where(x => x.InvestigationEventDataId == null).ToList();
            }

            // Evidence selection is enabled only for comet factor events, and incident assignment
            // is blocked for incidents and comet factors. For example, IsCometFactor false and
            // IsIncident false leaves evidence selection disabled and incident assignment enabled.
            var isCometFactor = eventModel.IsCometFactor == true;
            IsEvidenceSelectionDisabled = !isCometFactor;
            IsIncidentAssignmentDisabled = eventModel.IsIncident || isCometFactor;
        }

        /// <summary>
        /// Clicks are ignored while the tile is being edited.
        /// </summary>
        public async Task ProcessTileSelection()
        {
            if (IsEdit)
            {
                return;
            }

            if (IsEvidenceMode)
            {
                // Only plain events can be toggled as evidence; comet factor, latent factor and
                // incident events ignore the click.
                if (EventModel.IsCometFactor == false && 
                    EventModel.IsLatentFactor == false &&
                    EventModel.IsIncident == false)
                {
                    // Removing evidence is always allowed, but adding it happens only while the
                    // state service reports room below the maximum; otherwise the click changes
                    // nothing. The flag on the model flips only after the state service call.
                    if (EventModel.IsSelectedEvidence)
                    {
                        investigationStateUiService.RemoveEvidence(eventModel.InvestigationEventId);
                        EventModel.IsSelectedEvidence = !EventModel.IsSelectedEvidence;
                    }
                    else if (!investigationStateUiService.IsEvidenceAtMaximum())
                    {
                        investigationStateUiService.AddEvidence(EventModel.InvestigationEventId);
                        EventModel.IsSelectedEvidence = !EventModel.IsSelectedEvidence;
                    }
                }
            }
            else
            {
                // The event is stored as selected before the editor modal opens. The tile's model
                // is replaced only when the modal returns an event.
                investigationStateUiService.SetSelectedEvent(eventModel);
                EventEditorModalResult result = await cometModalUiService.ShowEventEditorModal(IsReadOnly, IsOnSidGrid);

                if (result?.Event != null)
                {
                    EventModel = result.Event;
                }
            }
        }

        /// <summary>
        /// Checks the description that was passed in, not EventModel.Description, then sends the
        /// whole EventModel. A null, empty or whitespace description gives a warning toast with an
        /// empty title, and the tile stays in edit mode. With no argument the call always warns.
        /// </summary>
        public async Task SaveAsync(string description = null)
        {
            bool isNotEmpty = !string.IsNullOrWhiteSpace(description);
            if (!isNotEmpty)
            {
                toastUiService.ShowWarning(string.Empty, SidGrid.DescriptionEmpty);
            }
            else
            {
                await investigationEventUiService.SaveAsync(EventModel);
                // Edit mode is left only after the save call has finished.
                IsEdit = false;
            }
        }

        public async Task ShowCometFactorEventModalAsync()
        {
            if (!IsOnSidGrid)
            {
                await ShowCometFactorSelectionWarning();
            }
            else
            {
                // The selected event must be set before the comet factor modal opens.
                investigationStateUiService.SetSelectedEvent(EventModel);
                await cometModalUiService.ShowCometFactorEventModal(false);
            }
        }

        public async Task ShowCometFactorSelectionWarning()
        {
            bool goToSidGrid = 
                await cometModalUiService.ConfirmYesNoAsync(SidGrid.GoBackSIDGrid, SidGrid.ToSetCometFactorsQ);

            if (goToSidGrid)
            {
                navigationUiService.NavigateToSidGrid(InvestigationId, false, false);
            }
        }

        public async Task ToggleEvidenceMode()
        {
            if (!isOnSidGrid)
            {
                await ShowEvidenceSelectionWarning();
            }
            else
            {
                // On the SID grid this flips the shared evidence mode with this event as the
                // selected one.
                investigationStateUiService.SetSelectedEvent(EventModel);
                investigationStateUiService.SetEvidenceMode(!IsEvidenceMode);
            }
        }

        public async Task ShowEvidenceSelectionWarning()
        {
            bool goToSidGrid = await cometModalUiService.ConfirmYesNoAsync(SidGrid.GoBackSIDGrid, SidGrid.SelectGoBackSIDGridMes);

            if (goToSidGrid)
            {
                // Unlike the other warnings, agreeing here also selects this event and turns
                // evidence mode on before navigating.
                investigationStateUiService.SetSelectedEvent(EventModel);
                investigationStateUiService.SetEvidenceMode(true);
                navigationUiService.NavigateToSidGrid(InvestigationId, false, false);
            }
        }

        /// <summary>
        /// Off the SID grid both arguments are ignored and only the warning is shown; on the grid
        /// the base class handles the switch.
        /// </summary>
        public async Task SetEditMode(bool isEditMode, string description)
        {
            if (!IsOnSidGrid)
            {
                await ShowEditSelectionWarning();
            }
            else
            {
                SetEditModeBase(isEditMode, description);
            }
        }

        public async Task ShowEditSelectionWarning()
        {
            bool goToSidGrid = await cometModalUiService.ConfirmYesNoAsync(SidGrid.GoBackSIDGrid, SidGrid.ToEditQ);

            if (goToSidGrid)
            {
                navigationUiService.NavigateToSidGrid(InvestigationId, false, false);
            }
        }
        #endregion Public Methods

        #region Private Methods

        private string GetBorderColorOrDefault()
        {
            // Null and empty colors both fall back to the fixed default.
            if (!string.IsNullOrEmpty(EventModel.BorderColor))
                return EventModel.BorderColor;
            else
                return "00FFFFFF";
        }

        public void InsertEvent(bool insertLeft)
        {
            // Passes the investigation and event ids together with the side, so the new event is
            // placed to the left or right of this one.
            cometModalUiService.ShowInsertEventModal(EventModel.InvestigationId, EventModel.InvestigationEventId, insertLeft);
        }

        public async Task EditEvent()
        {
            // Focus runs after SetEditMode whichever branch that took, including the off-grid
            // warning.
            await SetEditMode(true, EventModel.Description);
            await Focus();
        }

        public async Task Focus()
        {
            // Calls the JS function "focus" with the element id, which has to match InputId for
            // the right input to be found.
            await jsRuntime.InvokeVoidAsync("focus", $"input-{EventModel.InvestigationEventId}");
        }

        public async Task Blur()
        {
            await jsRuntime.InvokeVoidAsync("blur", $"input-{EventModel.InvestigationEventId}");
        }
        #endregion Private Methods

        /// <summary>
        /// Keys are matched exactly and are case-sensitive, and unknown keys do nothing.
        /// </summary>
        public async Task SelectedHandler(string key)
        {
            switch (key)
            {
                case "edit":
                    await EditEvent();
                    break;

                case "insertleft":
                    InsertEvent(true);
                    break;

                case "insertright":
                    InsertEvent(false);
                    break;

                case "incident":
                    await ConfirmSetAsIncidentAsync();
                    break;

                case "cometfactor":
                    await ShowCometFactorEventModalAsync();
                    break;

                case "thirdpartyoptout":
                    // When no callback was supplied, this awaits a completed task, so the key is a
                    // no-op.
                    await (onUpdateCometFactorOptOut?.InvokeAsync(EventModel.InvestigationCometFactor) ?? Task.CompletedTask);
                    break;

                case "evidence":
                    await ToggleEvidenceMode();
                    break;

                case "delete":
                    await DeleteAsync();
                    break;
            }
        }
    }
}
