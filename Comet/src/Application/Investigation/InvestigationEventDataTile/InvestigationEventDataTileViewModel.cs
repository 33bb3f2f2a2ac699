/*
 * View model for a single event-data tile in an investigation view. SetParameters supplies the
 * InvestigationEventDataModel, and Init captures the investigation's event list from the state
 * service. Menu choices reach SelectedHandler as string keys and are routed to delete, edit,
 * evidence toggling, the factor modal or an opt-out callback. Several of these actions run only
 * when the tile is on the SidGrid; elsewhere a yes/no prompt offers to navigate there instead.
 * Changes are saved through the event-data UI service, and focus, blur and scrolling go through JS
 * interop.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Application.ViewModels;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationEventData;
using Comet.Services.Interface;
using Comet.Shared.Services.Interfaces;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Comet.Services.Interface;
using System.Linq;
using Comet.Model.InvestigationEvent;
using System;
using Comet.Application.Investigation.Services.Interfaces;
using Microsoft.Extensions.Options;
using Comet.Common.Settings;

namespace Comet.Application.Investigation.InvestigationEventDataTile
{
	using SidGrid = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

	public class InvestigationEventDataTileViewModel : InvestigationTileViewModelBase
	{
		private readonly IInvestigationEventDataUiService investigationEventDataUiService;
		private readonly IInvestigationStateUiService investigationStateUiService;
		private readonly INavigationUiService navigationUiService;
		private readonly ICometModalUiService cometModalUiService;
		private readonly IJSRuntime jsRuntime;
		private readonly IToastUiService toastUiService;

		private InvestigationEventDataModel eventDataModel = default!;
		private bool isEvidenceSelectionDisabled = default!;
		private bool isOnSidGrid = false;
		private string optOutJustification = default!;
		private EventCallback<InvestigationCometFactorModel>? onUpdateCometFactorOptOut = default!;

		/// <summary>
		/// These attributes are spread onto the description text box; the maxlength of 135 matches
		/// Limit below.
		/// </summary>
		public Dictionary<string, object> TextBoxAtt = new Dictionary<string, object>() { { "style", "width: 100% !important; height: 100% !important; font-size: 14px;" }, { "maxlength", 135.ToString() } };
		private Dictionary<string, object> borderColorAtt = default!;

		public Dictionary<string, object> BorderColorAtt
		{
			get => borderColorAtt;
			set => SetValue(ref borderColorAtt, value);
		}

		/// <summary>
		/// Filled by Init from the state service's investigation. DeleteAsync searches it for the
		/// event that owns this tile's data, and the null-conditional there covers a call made
		/// before Init.
		/// </summary>
		private List<InvestigationEventModel> investigationEvents = default!;

		
		public InvestigationEventDataTileViewModel(IInvestigationEventDataUiService investigationEventDataUiService, 
												   IInvestigationStateUiService investigationStateUiService,
												   IOptionsMonitor<Common.Settings.CometSettings> cometSettings,
												   ICometModalUiService cometModalUiService,
												   INavigationUiService navigationUiService,
												   IJSRuntime jsRuntime,
												   IToastUiService toastUiService) : base(investigationStateUiService,
																						  cometSettings, cometModalUiService)
		{
			this.investigationEventDataUiService = investigationEventDataUiService;
			this.investigationStateUiService = investigationStateUiService;
			this.navigationUiService = navigationUiService;
			this.cometModalUiService = cometModalUiService;
			this.jsRuntime = jsRuntime;
			this.toastUiService = toastUiService;
		}

		public string InputId
		{
			// Focus and Blur build the same "input-{id}" string, so the three must stay in step
			// for JS interop to find the element.
			get => $"input-{eventDataModel.InvestigationEventDataId}";
		}

		public InvestigationEventDataModel EventDataModel
		{
			get => eventDataModel;
			set => SetValue(ref eventDataModel, value, true);
		}

		public bool IsEvidenceSelectionDisabled
		{
			get => isEvidenceSelectionDisabled;
			set => SetValue(ref isEvidenceSelectionDisabled, value);
		}

		public bool IsOnSidGrid
		{
			get => isOnSidGrid;
			set => SetValue(ref isOnSidGrid, value);
		}

		public override int Limit => 135;

		public string Target
		{
			// A CSS id selector for the tile element.
			get => $"#{eventDataModel.InvestigationEventDataId}";
		}
		

		
		/// <summary>
		/// Off the SidGrid, deletion is replaced by an offer to navigate there. On the grid, the
		/// user must confirm, a scroll target is chosen, and then the item is deleted.
		/// </summary>
		public async Task DeleteAsync()
		{
			if(!IsOnSidGrid)
            {
				await ShowDeleteSelectionWarning();
				return;
            }

			var isConfirm = await CometModalUiService.ConfirmYesNoAsync(SidGrid.DeleteSupportingDataQ, SidGrid.DeleteSupportingDataQMes);

			if (!isConfirm)
			{
				return;
			}

			// Finds the first event whose data list contains this tile's model.
			InvestigationEventModel? investigationEvent = investigationEvents?.Where(x => x.InvestigationEventDatas.Contains(EventDataModel)).FirstOrDefault();
			
			var scrolTargetId = Guid.Empty;
			
			if (investigationEvent?.InvestigationEventDatas?.Any() == true)
			{
				// Steps back one position, clamped at zero. For example, deleting the item at
				// index 3 targets index 2.
				var indexOfData = Math.Max(investigationEvent.InvestigationEventDatas.IndexOf(this.EventDataModel) -1, 0);
				// When the event holds only this one item, the scroll goes to the event itself
				// rather than to a sibling data item.
				scrolTargetId = investigationEvent.InvestigationEventDatas.Count == 1 ? investigationEvent.InvestigationEventId : investigationEvent.InvestigationEventDatas[indexOfData]!.InvestigationEventDataId;
			}
			else
            {
				// Reached when the owning event has no data items, or when no event was found; in
				// the second case the target stays empty.
				scrolTargetId = investigationEvent?.InvestigationEventId ?? Guid.Empty;
			}
			
			// The scroll target is worked out before this call, so the index comes from the list
			// as it stood before deletion.
			await investigationEventDataUiService.DeleteAsync(this.eventDataModel.InvestigationEventDataId);
			await jsRuntime.InvokeVoidAsync("scrollToSidGridTile", scrolTargetId);
		}

		/// <summary>
		/// Must run before DeleteAsync relies on investigationEvents; base.Init is called after the
		/// local state is set.
		/// </summary>
		public void Init(bool readOnlyMode, bool isOnSidGrid, EventCallback<InvestigationCometFactorModel>? onUpdateCometFactorOptOut = null)
		{
			IsReadOnly = readOnlyMode;
			IsOnSidGrid = isOnSidGrid;
			this.onUpdateCometFactorOptOut = onUpdateCometFactorOptOut;

			investigationEvents = investigationStateUiService.Investigation.InvestigationEvents;
			
			base.Init();
		}

		public void SetParameters(InvestigationEventDataModel model)
		{
			SetEventDataModel(model);
		}

		private void SetEventDataModel(InvestigationEventDataModel eventModel)
		{
			// A null IsCometFactor counts as false, so evidence selection stays disabled unless
			// the flag is explicitly true.
			IsEvidenceSelectionDisabled = !eventModel.IsCometFactor.GetValueOrDefault();
			// Writes the backing field directly, bypassing the EventDataModel setter and its
			// SetValue call.
			eventDataModel = eventModel;
			var attribute = new Dictionary<string, object>();
			// A null or empty colour leaves the dictionary empty, so no style is applied. The
			// value "#ff0000", for example, yields "border: 2px solid #ff0000 !important;".
			if (!string.IsNullOrEmpty(eventModel.BorderColor))
			{
				attribute.Add("style", "border: 2px solid " + eventModel.BorderColor + " !important;");
			}
			BorderColorAtt = attribute;
		}

		public async Task ProcessTileSelection()
		{
			// Clicks are ignored while the description is being edited.
			if (IsEdit)
			{
				return;
			}

			if (IsEvidenceMode)
			{
				// Only items that are neither factor type can be toggled as evidence. A null
				// IsCometFactor makes "== false" evaluate to false, so such an item is skipped.
				if (eventDataModel.IsCometFactor == false && eventDataModel.IsLatentFactor == false)
				{
					if (eventDataModel.IsSelectedEvidence)
					{
						InvestigationStateUiService.RemoveEvidence(eventDataModel.InvestigationEventDataId);
						eventDataModel.IsSelectedEvidence = !eventDataModel.IsSelectedEvidence;
					}
					else
					{
						// At the evidence maximum, the click does nothing and shows no message.
						if(!InvestigationStateUiService.IsEvidenceAtMaximum())
						{ 
							InvestigationStateUiService.AddEvidence(eventDataModel.InvestigationEventDataId);
							eventDataModel.IsSelectedEvidence = !eventDataModel.IsSelectedEvidence;
						}
					}
				}
			}
			else
			{
				// The selected item is stored in shared state before the editor modal opens.
				InvestigationStateUiService.SetSelectedEventData(eventDataModel);
				await CometModalUiService.ShowEventDataEditorModal(readOnlyMode: IsReadOnly,isOnSidGrid: IsOnSidGrid);
			}
		}

		/// <summary>
		/// The description is only checked for blank text and is not copied into the model;
		/// eventDataModel is saved as it stands.
		/// </summary>
		public async Task SaveAsync(string description = null)
		{
			if (string.IsNullOrWhiteSpace(description))
			{
				toastUiService.ShowWarning(string.Empty, SidGrid.DescriptionEmpty);
				return;
			}

			await investigationEventDataUiService.SaveAsync(eventDataModel);
			// Edit mode is left only after the save call returns; if the call throws, the tile
			// stays in edit mode.
			IsEdit = false;
		}

		public async Task ShowCometFactorEventModalAsync()
		{
			if(!IsOnSidGrid)
			{
				await ShowCometFactorSelectionWarning();
			}
			else
			{
				// The modal reads the selected event data from shared state, so it has to be set
				// first.
				investigationStateUiService.SetSelectedEventData(eventDataModel);
				await CometModalUiService.ShowCometFactorEventModal(useEventDataMode: true);
			}
		}

		public async Task ShowCometFactorSelectionWarning()
		{
			var isConfrim = await cometModalUiService.ConfirmYesNoAsync(SidGrid.GoBackSIDGrid, SidGrid.ToSetCometFactorsQ);

			if(isConfrim)
			{
				navigationUiService.NavigateToSidGrid(InvestigationId);
			}
		}

		public async Task ToggleEvidenceMode()
		{
			if(!IsOnSidGrid)
			{
				await ShowEvidenceSelectionWarning();
			}
			else
			{
				InvestigationStateUiService.SetSelectedEventData(eventDataModel);
				// Flips the shared evidence mode rather than a per-tile flag.
				InvestigationStateUiService.SetEvidenceMode(!IsEvidenceMode);
			}
		}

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
			var isConfirm = await cometModalUiService.ConfirmYesNoAsync(SidGrid.GoBackSIDGrid, SidGrid.ToEditQ);

			if(isConfirm)
			{
				navigationUiService.NavigateToSidGrid(InvestigationId);
			}
		}

		public async Task ShowEvidenceSelectionWarning()
		{
			var isConfirm = await cometModalUiService.ConfirmYesNoAsync(SidGrid.GoBackSIDGrid, SidGrid.ToSelectEvidenceQ);

			if(isConfirm)
			{
				// Selection and evidence mode are set before navigating, so the SidGrid opens with
				// evidence selection active for this item.
				investigationStateUiService.SetSelectedEventData(eventDataModel);
				investigationStateUiService.SetEvidenceMode(true);
				navigationUiService.NavigateToSidGrid(InvestigationId);
			}
		}


		public async Task ShowDeleteSelectionWarning()
        {
			var isConfirm = await cometModalUiService.ConfirmYesNoAsync(SidGrid.GoBackSIDGrid, SidGrid.ToDeleteEventDataQ);

			if (isConfirm)
			{
				navigationUiService.NavigateToSidGrid(InvestigationId);
			}
		}

		public async Task EditEventData()
		{
			await SetEditMode(true, eventDataModel.Description);
			// Focus runs even when SetEditMode only showed the navigation prompt.
			await Focus();
		}

		public async Task Focus()
		{
			// Calls a page-level JS function named "focus" with the element id, not a CSS
			// selector.
			await jsRuntime.InvokeVoidAsync("focus", $"input-{eventDataModel.InvestigationEventDataId}");
		}

		public async Task Blur()
        {
			await jsRuntime.InvokeVoidAsync("blur", $"input-{eventDataModel.InvestigationEventDataId}");
		}

		public async Task SelectedHandler(string key)
		{
			// Keys that match no case are ignored.
			switch (key)
			{
				case "cometfactor":
					await ShowCometFactorEventModalAsync();
					break;
				case "thirdpartyoptout":

					// This path has no SidGrid check and does nothing when Init received no
					// callback.
					if (onUpdateCometFactorOptOut is not null)
					{
						await onUpdateCometFactorOptOut.Value.InvokeAsync(EventDataModel.InvestigationCometFactor);
					}
					break;
				case "evidence":
					await ToggleEvidenceMode();
					break;
				case "delete":
					await DeleteAsync();
					break;
				case "edit":
					await EditEventData();
					break;
			}
		}
	}
}
