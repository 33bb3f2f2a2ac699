/*
 * Holds the editable case behind a case details form, keeps it in step with the case state
 * service, and saves it back. InitAsync must run first: it subscribes to the current-case and
 * additional-details snapshot streams, initialises the state service, loads lookup lists and
 * applies defaults. Each incoming case resets the baseline values (report type, location, incident
 * type, categories, private flag) that SaveCaseAsync compares against to decide which confirmation
 * prompts to show. The snapshot stream supplies the stored JSON from which a JSON Patch is built
 * on save. Dispose ends the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.Common.Enums;
using Comet.Common.Helpers;
using Comet.Common.Permissions;
using Comet.Model.Location;
using Comet.Model.Models.AffectedParty;
using Comet.Model.Models.Case;
using Comet.Model.Models.QuestionSet;
using Comet.Model.QuestionSet;
using Comet.Model.Tag;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Utility;
using Json.Patch;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.DropDowns;

namespace Comet.Application.IncidentManagement.Workflow.Step1;

public class CaseDetailsViewModel : ViewModelBase
{
    private readonly ILookupUiService lookupUiService;
    private readonly IIncidentManagementModalUiService incidentManagementModalUiService;
    private readonly ICaseStateUiService caseStateUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IToastUiService toastUiService;

    private CaseModel caseModel;
    private List<LocationModel> locations;
    private IList<LookupItem<string>> availableCaseTypes;
    private List<AffectedPartyModel> affectedParties;
    private List<IncidentTypeConstant.IncidentType> availableIncidentTypes;
    private List<TagModel> tags;
    private EditContext editContext;
    private bool isInitialised;
    private bool isEdit;
    /// <summary>
    /// Baseline values captured by OnNextCase and compared in SaveCaseAsync to detect changes that
    /// need confirmation.
    /// </summary>
    private string initialCaseType;
    private string initialIncidentType;
    private Guid? initialLocationId;
    private List<Guid> initialCategories;
    private bool userHasWritePermission;
    private AdditionalDetailsSnapshotModel snapshotModel;
    private AdditionalDetailsCaseSnapshotModel snapshot;
    /// <summary>
    /// Collects the stream subscriptions made in InitAsync so that Dispose can release them
    /// together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    /// <summary>
    /// Private flag of the last received case, used to show the privileged notice only when a case
    /// changes from not private to private.
    /// </summary>
    private bool previousPrivileged;

    public CaseDetailsViewModel(ILookupUiService lookupUiService, ICaseStateUiService caseStateUiService,
        ICometModalUiService cometModalUiService, IToastUiService toastUiService, ISystemClock systemClock, ClaimsUtility claimsUtility, IIncidentManagementModalUiService incidentManagementModalUiService)
    {
        CaseModel = new CaseModel();
        this.lookupUiService = lookupUiService;
        this.caseStateUiService = caseStateUiService;
        this.cometModalUiService = cometModalUiService;
        this.toastUiService = toastUiService;
        // Set once at construction, one day after the clock's current time, so it does not move
        // forward while the view model lives.
        MaxEventDateTimeValue = systemClock.Now.AddDays(1);
        // Placeholder context bound to an empty case until the first case arrives, when OnNextCase
        // replaces it.
        EditContext = new EditContext(CaseModel);
        // Permission is read once here and later feeds into IsEdit for every incoming case.
        UserHasWritePermission = claimsUtility.HasPermissions(IncidentManagementPermissions.Write);
        this.incidentManagementModalUiService = incidentManagementModalUiService;
    }

    public CaseModel CaseModel
    {
        get => caseModel;
        set => SetValue(ref caseModel, value);
    }

    public List<LocationModel> Locations
    {
        get => locations;
        set => SetValue(ref locations, value);
    }

    public IList<LookupItem<string>> AvailableCaseTypes
    {
        get => availableCaseTypes;
        set => SetValue(ref availableCaseTypes, value);
    }
    
    public List<AffectedPartyModel> AffectedParties
    {
        get => affectedParties;
        set => SetValue(ref affectedParties, value);
    }

    public List<IncidentTypeConstant.IncidentType> AvailableIncidentTypes
    {
        get => availableIncidentTypes;
        set => SetValue(ref availableIncidentTypes, value);
    }
    
    public List<TagModel> Tags
    {
        get => tags;
        set => SetValue(ref tags, value);
    }

    public AdditionalDetailsSnapshotModel SnapshotModel
    {
        get => snapshotModel;
        set => SetValue(ref snapshotModel, value);
    }
    
    public AdditionalDetailsCaseSnapshotModel Snapshot
    {
        get => snapshot;
        set => SetValue(ref snapshot, value);
    }

    public EditContext EditContext
    {
        get => editContext;
        set => SetValue(ref editContext, value);
    }

    public bool IsInitialised
    {
        get => isInitialised;
        set => SetValue(ref isInitialised, value, false);
    }
    
    public bool IsEdit
    {
        get => isEdit;
        set => SetValue(ref isEdit, value, false);
    }

    public bool IsObservation => caseModel.CaseType == "OBS";

    public bool UserHasWritePermission
    {
        get => userHasWritePermission;
        set => SetValue(ref userHasWritePermission, value);
    }

    public DateTime MaxEventDateTimeValue { get; set; }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    /// <summary>
    /// Subscribing before caseStateUiService.InitAsync lets the case and snapshot published during
    /// initialisation reach OnNextCase and OnNextAdditionalDetailsSnapshot. Lookups load afterwards
    /// because the locations request uses initialLocationId, which OnNextCase sets.
    /// </summary>
    public async Task InitAsync(Guid caseId)
    {
        subscriptionSink.Add(caseStateUiService.CurrentCase.Subscribe(OnNextCase));
        subscriptionSink.Add(caseStateUiService.CurrentCaseAdditionalDetailsSnapshot.Subscribe(OnNextAdditionalDetailsSnapshot));
        await caseStateUiService.InitAsync(caseId);
        await LoadLookupData();
        SetDefaultValues();
        IsInitialised = true;
    }

    public async Task SaveCaseAsync()
    {
        // A failed validation returns silently, with no prompts and no save.
        if (!EditContext.Validate())
        {
            return;
        }
        
        // Each flag compares the edited case with the baseline from the most recent OnNextCase.
        var reportTypeChanged = initialCaseType != CaseModel.CaseType;
        var locationChanged = initialLocationId != CaseModel.LocationId;
        var incidentTypeChanged = initialIncidentType != CaseModel.IncidentType;
        // True only when the baseline had categories and at least one of them is now missing, or
        // the list is null. For example, baseline {A,B} to current {B,C} is true because A was
        // removed, but {A} to {A,C} is false because adding categories prompts nothing.
        var categoryRemoved = initialCategories?.Count > 0 && (CaseModel.CategoryIds == null || initialCategories.Except(CaseModel.CategoryIds).Any());
        var changeCancelled = false;
        JsonPatch patch = null;

        // A patch is built only when both the deserialised SnapshotModel and the stored snapshot
        // JSON exist. It describes the difference between the stored JSON and SnapshotModel
        // re-serialised, and otherwise stays null and is passed on as null.
        if (SnapshotModel is not null)
        {
            if (snapshot?.SnapshotJson is not null)
            {
                var newSnapshotJson = JsonSerializer.Serialize(SnapshotModel);

                var beforeJsonNode = JsonNode.Parse(snapshot.SnapshotJson);
                var afterJsonNode = JsonNode.Parse(newSnapshotJson);

                patch = beforeJsonNode.CreatePatch(afterJsonNode);
            }
        }

        // Prompts run in a fixed order, and once one is declined, none of the later ones are
        // shown.
        if (reportTypeChanged)
        {
            if (!await cometModalUiService.ConfirmOkCancel("Report Type Change", "Changing the report type may alter some data fields and could result in the loss of information. Do you wish to continue?"))
            {
                changeCancelled = true;
            }
        }
        
        if (locationChanged && !changeCancelled)
        {
            if (!await cometModalUiService.ConfirmOkCancel("Location Change", "Changing the location may affect the accessibility of this report for certain users. Do you wish to continue?"))
            {
                changeCancelled = true;
            }
        }
        
        if (incidentTypeChanged && !changeCancelled)
        {
            if (!await cometModalUiService.ConfirmOkCancel("Event Type Change", "Changing the event type may affect the accessibility of this report for certain users. Do you wish to continue?"))
            {
                changeCancelled = true;
            }
        }
        
        if (categoryRemoved && !changeCancelled)
        {
            if (!await cometModalUiService.ConfirmOkCancel("Event Categories Change", "Removing event categories may alter some data fields and could result in the loss of information. Do you wish to continue?"))
            {
                changeCancelled = true;
            }
        }
        
        // Defaults are reapplied whether or not the save goes ahead.
        SetDefaultValues();

        // Declining leaves the edits in CaseModel in memory, but nothing is sent to the service.
        if (changeCancelled)
        {
            toastUiService.ShowInfo("Attention", "Your changes have not been saved.");
        }
        else
        {
            // previousPrivileged keeps its value after a save until a new case arrives through
            // OnNextCase.
            var caseIsNowPrivileged = caseModel.Private && !previousPrivileged;

            if (caseIsNowPrivileged)
            {
                await cometModalUiService.MessageBox("Legally Privileged", "You have just marked this case as legally privilgeded. This case will be visible only to its team members. Please note that any existing case team members will still have access until they are removed. <br/> <br/> Any actions assigned to users will not be changed, please ensure that this is acceptable as those users may still be able to access this case. In order to assign actions to users from now on, they will need to be part of the case team. ", "Accept and Close"); 
            }
            
            // A null result is treated as a failed save.
            var result = await caseStateUiService.UpdateCaseAsync(CaseModel, patch);

            if (result is not null)
            {
                toastUiService.ShowSuccess("Case saved", "Your case has been successfully saved.");

                if (caseIsNowPrivileged)
                {
                    // After a successful save that made the case private, the case team modal
                    // opens so that members can be managed, with the second argument being the
                    // inverse of IsEdit.
                    await incidentManagementModalUiService.ShowCaseTeamModal(CaseModel.CaseId, !isEdit);
                }
            }
            else
            {
                toastUiService.ShowError("Case not saved", "Something went wrong saving your case.  Please try again or contact an administrator.");
            }
        }
    }

    /// <summary>
    /// Choosing the observation report type clears the private flag, and other report types leave
    /// it as it is.
    /// </summary>
    public void OnReportTypeChange(ChangeEventArgs<string, LookupItem<string>> args)
    {
        if (args.Value == "OBS")
        {
            caseModel.Private = false;
        }
    }

    public async Task OnRegulatorSelection()
    {
    }

    public async Task OnWorkRelatedSelection()
    {
    }

    /// <summary>
    /// Each case published by the state service replaces the edited model and resets every
    /// baseline, so later saves compare against this version.
    /// </summary>
    private void OnNextCase(CaseModel incomingCase)
    {
        CaseModel = incomingCase;
        initialCaseType = incomingCase.CaseType;
        initialLocationId = incomingCase.LocationId;
        initialIncidentType = incomingCase.IncidentType;
        initialCategories = incomingCase.CategoryIds;
        previousPrivileged = incomingCase.Private;
        // Editing is allowed only when the user has write permission and the case is not at Step3,
        // not archived by status or flag, and not deleted.
        IsEdit = incomingCase.Status is not CaseStatusEnum.Status.Step3 && incomingCase.Status is not CaseStatusEnum.Status.Archived && !incomingCase.IsDeleted && !incomingCase.IsArchived && userHasWritePermission;
        // A new EditContext is needed because the previous one stays bound to the replaced model.
        EditContext = new EditContext(CaseModel);
        SetDefaultValues();
    }

    /// <summary>
    /// Null snapshots are ignored and the previous ones kept. The raw snapshot stays in Snapshot as
    /// the baseline for the patch, while SnapshotModel is a separately deserialised copy that can
    /// be edited.
    /// </summary>
    public void OnNextAdditionalDetailsSnapshot(AdditionalDetailsCaseSnapshotModel snapshot)
    {
        if (snapshot is not null)
        {
            Snapshot = snapshot;
            SnapshotModel =
                JsonSerializer.Deserialize<AdditionalDetailsSnapshotModel>(snapshot.SnapshotJson);
        }
    }

    private async Task LoadLookupData()
    {
        AvailableCaseTypes = CaseTypeConstants.GetItems();
        AvailableIncidentTypes = IncidentTypeConstant.GetValuesAndDescriptionsToList.ToList();
        // Guid.Empty is passed when the case has no location yet.
        Locations = await lookupUiService.GetLocationsForModal(initialLocationId ?? Guid.Empty);
        AffectedParties = await lookupUiService.LoadAffectedPartiesAsync();
        Tags = await lookupUiService.LoadTagsAsync();
    }

    /// <summary>
    /// Only non-observation cases get defaults: a null Reportable becomes false and a null
    /// WorkRelated becomes true, while values already set stay as they are. Observation cases keep
    /// nulls.
    /// </summary>
    private void SetDefaultValues()
    {
        if (!IsObservation)
        {
            CaseModel.Reportable = CaseModel.Reportable.GetValueOrDefault();
            CaseModel.WorkRelated = CaseModel.WorkRelated.GetValueOrDefault(true);
        }
    }
}
