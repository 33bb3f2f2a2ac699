/*
 * Runs the add/edit investigation dialog. InitAsync must run first: it records the dialog mode,
 * loads incident types, subscribes to shared lookup streams and starts their loads, then builds a
 * new InvestigationUpdateModel or fetches an existing one and binds an EditContext to it. The
 * chosen location and incident type drive the list of eligible lead investigators through
 * FilterLookupsAndAssignLeadInvestigatorIfPossible. Save validates the form. For a new
 * investigation it creates it and navigates according to its format. For an existing one it first
 * asks the user to confirm format or location changes and then updates it. Every subscription goes
 * into one CompositeDisposable that Dispose releases.
 */
using System.Reactive.Disposables;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Common.Extensions;
using Comet.Common.Permissions;
using Comet.Common.Settings;
using Comet.DialogSystem;
using Comet.Model.Audit;
using Comet.Model.Consequence;
using Comet.Model.Extension;
using Comet.Model.ExtensionInvestigation;
using Comet.Model.Investigation;
using Comet.Model.InvestigationUser;
using Comet.Model.Location;
using Comet.Model.Models.Case;
using Comet.Model.Models.User;
using Comet.Model.Tag;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Options;
using static Comet.Common.Constants.IncidentTypeConstant;
using Syncfusion.Blazor.Buttons;
using Blazored.LocalStorage;
using ChangeEventArgs = Syncfusion.Blazor.Buttons.ChangeEventArgs<bool>;

namespace Comet.Application.Investigation.InvestigationModal;

public class InvestigationModalViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Holds each stream subscription made during InitAsync, so Dispose can detach all handlers
    /// from the shared services together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationUiService investigationUiService;
    private readonly IAuditStateUiService auditStateUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly ICaseStateUiService caseStateUiService;
    private readonly ILocalStorageService localStorageService;
    private readonly INavigationUiService navigationUiService;
    private readonly ILookupUiService lookupUiService;
    private readonly IInvestigationToolbarUiService investigationToolbarUiService;
    private readonly IToastUiService toastUiService;
    private readonly IUserUiService userUiService;
    private readonly ClaimsUtility claimsUtility;
    /// <summary>
    /// Copied once at construction; it gates the SID type selector, and later settings changes do
    /// not reach this instance.
    /// </summary>
    private readonly bool isReliabilityEnabled;
    /// <summary>
    /// Parsed at construction, so a user id claim that is not a GUID makes Guid.Parse throw and the
    /// view model cannot be built. Compared against eligible users when the lead is auto-assigned.
    /// </summary>
    private readonly Guid currentUserId;
    /// <summary>
    /// When set, UpdateInvestigation reloads that audit's investigation list after saving.
    /// </summary>
    private Guid? auditId;
    /// <summary>
    /// When set, case data is copied into the form, the format selector is hidden, and no
    /// navigation happens after create.
    /// </summary>
    private Guid? caseId;
    private string title;
    private List<ConsequenceModel> consequences;
    /// <summary>
    /// Chooses between create and update in Save and feeds both selector visibility rules.
    /// </summary>
    private bool createNew;
    private EditContext editContext;
    private List<ExtensionInvestigationModel> extensionInvestigations;
    private List<ExtensionModel> extensions;
    private List<ExtensionInvestigationModel> filteredExtensionInvestigations;
    private Guid? investigationId;
    private List<TagModel> investigationTags;
    private List<LocationModel> locations;
    private List<InvestigationUserModel> investigationUsers;
    private Guid? selectedLocationId;
    /// <summary>
    /// Location captured after the model is prepared; Save compares it with the current location to
    /// decide whether to ask for confirmation.
    /// </summary>
    private Guid? initialLocationId;
    private InvestigationUpdateModel investigationUpdateModel;
    private bool isFromAudit;
    private bool isLoading;
    private ModalDialogReference modalDialogReference;
    private bool showExpertExtensionFeatures;
    private bool showInvestigationFormatSelector;
    private bool showSidTypeSelector;
    private List<ModalUserModel> users;
    /// <summary>
    /// Snapshot of the loaded format; it stays null for new investigations. A difference at save
    /// time triggers the promote prompt and the SID grid navigation.
    /// </summary>
    private string previousInvestigationFormat;
    /// <summary>
    /// Snapshot of the loaded privacy flag, so the legal privilege message only appears when
    /// Private turns from false to true.
    /// </summary>
    private bool previousPrivileged = false;
    private bool locationSelected;
    private string leadInvestigatorTooltip;
    private List<IncidentType> availableIncidentTypes;
    /// <summary>
    /// Upper bound handed to the start date picker; see InvestigationStartDateValidation.
    /// </summary>
    private DateTime maxInvestigationStartDate;

    public InvestigationModalViewModel(
        IInvestigationStateUiService investigationStateUiService,
        IInvestigationUiService investigationUiService,
        IAuditStateUiService auditStateUiService,
        ICaseStateUiService caseStateUiService,
        ICometModalUiService cometModalUiService,
        ILocalStorageService localStorageService,
        INavigationUiService navigationUiService,
        IToastUiService toastUiService,
        IUserUiService userUiService,
        ILookupUiService lookupUiService,
        IInvestigationToolbarUiService investigationToolbarUiService,
        ClaimsUtility claimsUtility,
        IOptionsMonitor<CometSettings> cometSettings
    )
    {
        this.investigationStateUiService = investigationStateUiService;
        this.investigationUiService = investigationUiService;
        this.auditStateUiService = auditStateUiService;
        this.cometModalUiService = cometModalUiService;
        this.localStorageService = localStorageService;
        this.navigationUiService = navigationUiService;
        this.caseStateUiService = caseStateUiService;
        this.toastUiService = toastUiService;
        this.userUiService = userUiService;
        this.lookupUiService = lookupUiService;
        this.investigationToolbarUiService = investigationToolbarUiService;
        this.claimsUtility = claimsUtility;
        isReliabilityEnabled = cometSettings.CurrentValue.Reliability;
        currentUserId = Guid.Parse(claimsUtility.UserId);
        ShowExpertExtensionFeatures = cometSettings.CurrentValue.ExpertExtensions;
        Users = new List<ModalUserModel>();
        // Placeholder text until SetLeadInvestigatorToolTip runs at the end of InitAsync.
        LeadInvestigatorTooltip = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.PleaseSelectLocation;
        AvailableIncidentTypes = new List<IncidentType>();
        FilteredExtensionInvestigations = new List<ExtensionInvestigationModel>();
    }

    #region ViewModels

    public List<ConsequenceModel> Consequences
    {
        get => consequences;

        set => SetValue(ref consequences, value);
    }

    public EditContext EditContext
    {
        get => editContext;

        set => SetValue(ref editContext, value);
    }

    public List<ExtensionInvestigationModel> ExtensionInvestigations
    {
        get => extensionInvestigations;

        set => SetValue(ref extensionInvestigations, value);
    }

    public List<ExtensionModel> Extensions
    {
        get => extensions;

        set => SetValue(ref extensions, value);
    }

    public List<ExtensionInvestigationModel> FilteredExtensionInvestigations
    {
        get => filteredExtensionInvestigations;

        set => SetValue(ref filteredExtensionInvestigations, value);
    }

    public List<TagModel> InvestigationTags
    {
        get => investigationTags;

        set => SetValue(ref investigationTags, value);
    }

    public List<LocationModel> Locations
    {
        get => locations;

        set => SetValue(ref locations, value, false);
    }

    public List<InvestigationUserModel> InvestigationUsers
    {
        get => investigationUsers;

        set => SetValue(ref investigationUsers, value, false);
    }

    /// <summary>
    /// Picker-side copy of the location; SelectedLocationIdChanged writes it together with the
    /// model's LocationId, which is the value that gets saved.
    /// </summary>
    public Guid? SelectedLocationId
    {
        get => selectedLocationId;

        set => SetValue(ref selectedLocationId, value, false);
    }

    public InvestigationUpdateModel InvestigationUpdateModel
    {
        get => investigationUpdateModel;

        set => SetValue(ref investigationUpdateModel, value);
    }

    public bool IsLoading
    {
        get => isLoading;

        set => SetValue(ref isLoading, value, false);
    }

    public bool ShowExpertExtensionFeatures
    {
        get => showExpertExtensionFeatures;

        set => SetValue(ref showExpertExtensionFeatures, value, false);
    }

    public bool ShowInvestigationFormatSelector
    {
        get => showInvestigationFormatSelector;

        set => SetValue(ref showInvestigationFormatSelector, value, false);
    }

    public bool ShowSidTypeSelector
    {
        get => showSidTypeSelector;

        set => SetValue(ref showSidTypeSelector, value, false);
    }

    public List<ModalUserModel> Users
    {
        get => users;

        set => SetValue(ref users, value);
    }

    public string Title
    {
        get => title;

        set => SetValue(ref title, value);
    }

    /// <summary>
    /// True only when the location is a non-empty GUID and an incident type is set. Both
    /// FilterLookupsAndAssignLeadInvestigatorIfPossible and SetLeadInvestigatorToolTip write it.
    /// </summary>
    public bool LocationAndIncidentTypeSelected
    {
        get => locationSelected;

        set => SetValue(ref locationSelected, value, false);
    }

    public string LeadInvestigatorTooltip
    {
        get => leadInvestigatorTooltip;

        set => SetValue(ref leadInvestigatorTooltip, value, false);
    }

    public List<IncidentType> AvailableIncidentTypes
    {
        get => availableIncidentTypes;

        set => SetValue(ref availableIncidentTypes, value);
    }

    public DateTime MaxInvestigationStartDate
    {
        get => maxInvestigationStartDate;

        set => SetValue(ref maxInvestigationStartDate, value, false);
    } 

    /// <summary>
    /// Categories become selectable as soon as the model's Type is not null.
    /// </summary>
    public bool CategoriesEnabled => InvestigationUpdateModel.Type != null;

    #endregion

    #region Lifecycle

    /// <summary>
    /// Disposing the CompositeDisposable disposes every subscription it holds, and also any added
    /// to it afterwards.
    /// </summary>
    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    #endregion

    #region Functions

    /// <summary>
    /// The order of steps matters. The mode fields are set first because
    /// GetAvailableIncidentTypesAsync and both Prepare methods read them. The model must exist
    /// before the audit and case subscriptions, whose handlers write into it.
    /// </summary>
    public async Task InitAsync(bool createNew, bool isFromAudit, Guid? investigationId, ModalDialogReference modalDialogReference, Guid? auditId, Guid? caseId, string investigationFormat)
    {
        IsLoading = true;

        this.createNew = createNew;
        this.investigationId = investigationId;
        this.auditId = auditId;
        this.caseId = caseId;
        this.isFromAudit = isFromAudit;
        this.modalDialogReference = modalDialogReference;

        // Shows "Add" when creating or when copying from an audit, "Edit" otherwise. For example,
        // createNew false with isFromAudit true still gives Add.
        Title = $"{(createNew || isFromAudit ? Comet.Resources.Common.Common.Add : Comet.Resources.Common.Common.Edit)} {Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.InvestigationName}";

        await GetAvailableIncidentTypesAsync();    
        await SubscribeAndLoadLookupData();

        if (createNew)
        {
            await PrepareNewInvestigationUpdateModel();
            // A passed-in format overrides the default only for new investigations; for existing
            // ones the loaded format is kept.
            if (investigationFormat != null)
            {
                InvestigationUpdateModel.Format = investigationFormat;
            }
        }
        else
        {
            await PrepareExistingUpdateModel();
        }

        initialLocationId = InvestigationUpdateModel.LocationId;

        if (isFromAudit)
        {
            // Each audit emission copies the audit's location into the model and re-runs the lead
            // lookup.
            subscriptionSink.Add(auditStateUiService.CurrentAudit.Subscribe(OnNextCurrentAudit));
        }

        if (caseId != null)
        {
            // Each case emission overwrites the incident date, location, type, categories and case
            // number; CaseId is then tied to the model.
            subscriptionSink.Add(caseStateUiService.CurrentCase.Subscribe(OnNextCurrentCase));
            InvestigationUpdateModel.CaseId = caseId;
        }

        if (InvestigationUpdateModel is not null)
        {
            // Selector visibility is computed from the prepared model's SIDType and Format before
            // the form renders.
            UpdateShowInvestigationFormatSelector();
            UpdateShowSidTypeSelector();
        }

        SetLeadInvestigatorToolTip();
        // Built last so it wraps the final model instance; Save validates through it.
        EditContext = new EditContext(InvestigationUpdateModel);

        // Needed this to make the start date able to be picked on the first use instead of only being able to save it on the first use
        InvestigationStartDateValidation();

        IsLoading = false;
    }

    /// <summary>
    /// The emitted CaseModel is cast to CreateCaseModel, which throws InvalidCastException for any
    /// other subtype. The location goes through SelectedLocationIdChanged so the picker, validation
    /// and lead lookup follow it.
    /// </summary>
    private void OnNextCurrentCase(CaseModel model)
    {
        InvestigationUpdateModel.IncidentDate = ((CreateCaseModel)model).EventDateTime;
        InvestigationUpdateModel.LocationId = ((CreateCaseModel)model).LocationId;
        InvestigationUpdateModel.Type = ((CreateCaseModel)model).IncidentType;
        InvestigationUpdateModel.CategoryIds = ((CreateCaseModel)model).CategoryIds;
        InvestigationUpdateModel.CaseNumber = model.CaseNumberString;

        SelectedLocationIdChanged(((CreateCaseModel)model).LocationId);
    }

    /// <summary>
    /// A null result leaves the dialog open. Otherwise the dialog closes and navigation follows
    /// this order: case-linked or private investigations stay put; C60 with an audit question goes
    /// to root cause analysis; other C60 goes to discovery lite; every other format goes to the SID
    /// grid.
    /// </summary>
    public async Task CreateInvestigation()
    {
        investigationStateUiService.SetLoading(true);

        var consequenceName = GetConsequenceName();
        var result = await investigationUiService.CreateInvestigationAsync(InvestigationUpdateModel, consequenceName);

        // Cleared before the result check, so the loading state also resets when creation returns
        // null.
        investigationStateUiService.SetLoading(false);

        if (result == null) return;
        modalDialogReference.Close();

        if (caseId.HasValue) return;

        if (InvestigationUpdateModel.Private) return;

        if (InvestigationUpdateModel.Format == "C60")
        {
            if (!InvestigationUpdateModel.AuditSectionQuestionId.IsNullOrEmpty() && !InvestigationUpdateModel.Private)
                navigationUiService.NavigateToRootCauseAnalysis(result.InvestigationId, forceReload: true);
            else
                navigationUiService.NavigateToDiscoveryLite(result.InvestigationId, forceReload: true);
            
            return;
        }
        
        navigationUiService.NavigateToSidGrid(result.InvestigationId, forceReload: true);


    }

    /// <summary>
    /// With no extension chosen the previous filtered list is kept; it starts empty from the
    /// constructor.
    /// </summary>
    public void FilterExtensionInvestigations()
    {
        if (InvestigationUpdateModel.ExtensionInvestigationExtensionId != null)
        {
            FilteredExtensionInvestigations = ExtensionInvestigations.Where(x =>
                    x.ExtensionId == InvestigationUpdateModel.ExtensionInvestigationExtensionId)
                .ToList();
        }
    }

    /// <summary>
    /// Recomputes the SID selector, then sets the target date: now for C60, null otherwise. The
    /// advice modal appears for C60 until the "c60seen" flag is written to browser local storage
    /// after the modal finishes.
    /// </summary>
    public async Task OnFormatChanged()
    {
        UpdateShowSidTypeSelector();
        SetDateFieldsIfCometLite();

        //Check if c60 selected and local storage doesn't have value
        if (InvestigationUpdateModel.Format == "C60")
        {
            var c60seen = await localStorageService.GetItemAsync<bool>("c60seen");
            if (!c60seen && InvestigationUpdateModel.Format == "C60")
            {
                await cometModalUiService.ShowCometLiteAdviceModal();
                await localStorageService.SetItemAsync("c60seen", true);
            }
        }
    }

    /// <summary>
    /// The format selector is hidden for CRT, and choosing GRD clears any chosen consequence.
    /// </summary>
    public void OnSidTypeChanged()
    {
        UpdateShowInvestigationFormatSelector();

        if (InvestigationUpdateModel.SIDType == "GRD")
        {
            InvestigationUpdateModel.ConsequenceId = null;
        }
    }

    public void Close()
    {
        // Cancels rather than closes, so callers receive no Ok result.
        modalDialogReference.Cancel();
    }

    /// <summary>
    /// New investigations go straight to CreateInvestigation. For edits, a declined format
    /// promotion shows a toast and aborts without saving. A newly private investigation only shows
    /// a message and continues. A location change needs confirmation; after the update, if team
    /// members cannot reach the new location, the user is offered team management.
    /// </summary>
    public async Task Save()
    {
        if (!EditContext.Validate()) return;
        
        if (createNew)
        {
            await CreateInvestigation();

            return;
        }

        if (previousInvestigationFormat != InvestigationUpdateModel.Format)
        {
            var promote = await cometModalUiService.ConfirmOkCancel(
                Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.PromoteFullInvestigation,
                Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.PromoteFullInvestigationMes);
            if (!promote)
            {
                toastUiService.ShowInfo(Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.Attention,
                    Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.AttentionMes);
                return;
            }
        }

        if (InvestigationUpdateModel.Private && !previousPrivileged)
        {
            //investigation was made private
            await cometModalUiService.MessageBox(Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.LegallyPrivileged,
                
                Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.LegallyPrivilegedMes + "<br/> <br/> " +
                Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.LegallyPrivilegedMes2, Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.AcceptAndClose);
        }

  
        // Nullable Guid comparison, so null against null counts as unchanged.
        var locationChanged = initialLocationId != InvestigationUpdateModel.LocationId;

        if (EditContext.Validate())
        {
            if (locationChanged)
            {
                var userAccepts = await cometModalUiService.ConfirmOkCancel(Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.ChangeLocation,
                    Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.ChangeLocationMes);

                if (!userAccepts)
                {
                    toastUiService.ShowInfo(Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.Attention,
                        Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.AttentionMes);

                    return;
                }
            }

            await UpdateInvestigation();

            // Checked after the update so team management works against the saved location.
            if(locationChanged && userUiService.CheckIfAnyUsersCantAccessLocation(InvestigationUsers, Locations, InvestigationUpdateModel.LocationId))
            {
                // The button captions are swapped relative to the result: the "yes" button reads
                // No and the "no" button reads Manage Team. A false result therefore means Manage
                // Team was chosen.
                var userAccepts = await cometModalUiService.ConfirmYesNoAsync(
                    title: Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.LocationChanged,
                    message: Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.LocationChangedMes,
                    yesButtonContent: Comet.Resources.Common.Common.No,
                    noButtonContent: Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.ManageTeam);

                if(!userAccepts)
                {
                    await cometModalUiService.ShowInvestigationTeamsConfirmationModal(InvestigationUpdateModel.InvestigationId);
                }
            }
        }
    }

    /// <summary>
    /// On a non-null result the dialog closes with Ok(true), a toast shows and shared state
    /// refreshes. When the saved format becomes COM from something else, for example C60 to COM, it
    /// navigates to the SID grid and returns before the audit reload. A null result leaves the
    /// dialog open but still reloads the audit list when auditId is set.
    /// </summary>
    public async Task UpdateInvestigation()
    {
        var result = await investigationUiService.UpdateInvestigationAsync(InvestigationUpdateModel);

        if (result != null)
        {
            modalDialogReference.Close(ModalDialogResult.Ok(true));

            toastUiService.ShowSuccess(Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.Success,
                Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.SuccessMes);

            await investigationStateUiService.RefreshInvestigationAsync();
            if (result is { Format: "COM" }  && result.Format != previousInvestigationFormat)
            {
                navigationUiService.NavigateToSidGrid(result.InvestigationId);
                return;
            }
        }
   

        if (auditId != null)
        {
            await auditStateUiService.LoadInvestigationsByAuditIdAsync(auditId.Value);
        }
    }

    #endregion

    /// <summary>
    /// Stores the checkbox state, then re-runs the lead lookup, which clears the lead when location
    /// or type is missing.
    /// </summary>
    public async Task OnLegallyPrivilegedChecked(ChangeEventArgs args)
    {
        InvestigationUpdateModel.Private = args.Checked;
        await FilterLookupsAndAssignLeadInvestigatorIfPossible();
    }

    #region Helper Functions

    /// <summary>
    /// Returns null when no loaded consequence matches the model's ConsequenceId.
    /// </summary>
    private string GetConsequenceName()
    {
        var selected = Consequences.FirstOrDefault(c => c.ConsequenceId == InvestigationUpdateModel.ConsequenceId);
        return selected?.Name;
    }

    /// <summary>
    /// Loads the model, snapshots format and privacy, and runs the lead lookup before the audit
    /// reset. In audit mode the name is blanked and the status set to "OPE". Extension
    /// investigations are filtered only when expert features are on.
    /// </summary>
    private async Task PrepareExistingUpdateModel()
    {
        var isFromAudit = this.isFromAudit;

        InvestigationUpdateModel =
            await investigationUiService.GetUpdateModelAsync(investigationId.GetValueOrDefault(), isFromAudit);

        previousInvestigationFormat = InvestigationUpdateModel.Format;
        previousPrivileged = InvestigationUpdateModel.Private;

        await FilterLookupsAndAssignLeadInvestigatorIfPossible();

        if (isFromAudit)
        {
            InvestigationUpdateModel.Name = string.Empty;
            InvestigationUpdateModel.Status = "OPE";
        }
        
        if (showExpertExtensionFeatures)
        {
            FilterExtensionInvestigations();
        }

        await LoadLocationsAsync();
    }

    /// <summary>
    /// A new model starts with both dates set to now and SIDType GRD. From an audit it also gets
    /// C60 format and an empty name and type.
    /// </summary>
    private async Task PrepareNewInvestigationUpdateModel()
    {
        var model = new InvestigationUpdateModel
        {
            IncidentDate = DateTime.Now,
            InvestigationDate = DateTime.Now,
            SIDType = "GRD"
        };
            
        if (isFromAudit)
        {
            model.Name = string.Empty;
            model.Format = "C60";
            model.Type = string.Empty;
        }

        InvestigationUpdateModel = model;

        // LocationId is still null here, so locations load with Guid.Empty through
        // GetValueOrDefault.
        await LoadLocationsAsync();
    }

    private void SetDateFieldsIfCometLite()
    {
        if (InvestigationUpdateModel.Format == "C60")
        {
            InvestigationUpdateModel.TargetDate = DateTime.Now;
            return;
        }

        InvestigationUpdateModel.TargetDate = null;
    }

    /// <summary>
    /// Example: SIDType GRD, editing, Format COM gives hidden; the same with Format C60 gives
    /// shown, unless the dialog belongs to a case.
    /// </summary>
    private void UpdateShowInvestigationFormatSelector()
    {
        ShowInvestigationFormatSelector =
            InvestigationUpdateModel.SIDType != "CRT" && (createNew || InvestigationUpdateModel.Format == "C60") && caseId == null;
    }

    /// <summary>
    /// Shown only when creating, with reliability enabled, outside audit mode and when the format
    /// is not C60.
    /// </summary>
    private void UpdateShowSidTypeSelector()
    {
        ShowSidTypeSelector = createNew && isReliabilityEnabled && !isFromAudit &&
                              InvestigationUpdateModel.Format != "C60";
    }

    /// <summary>
    /// Any missing input clears the lead. For example, a location with Type "" makes the flag false
    /// and UserId null. When LocationId is null the flag is left unchanged and only UserId is
    /// cleared.
    /// </summary>
    public async Task FilterLookupsAndAssignLeadInvestigatorIfPossible()
    {
        if (InvestigationUpdateModel.LocationId != null)
        {
            LocationAndIncidentTypeSelected = InvestigationUpdateModel.LocationId != Guid.Empty 
                && !string.IsNullOrEmpty(InvestigationUpdateModel.Type);

            if (LocationAndIncidentTypeSelected)
            {
                await GetLocationAndTypeUsersAsync();
                SetLeadInvestigatorToolTip();
                return;
            }
        }

        InvestigationUpdateModel.UserId = null;
    }

    /// <summary>
    /// Without a target date the picker is unbounded (DateTime.MaxValue); otherwise the start date
    /// cannot pass the target date.
    /// </summary>
    public void InvestigationStartDateValidation()
    {
        if (!InvestigationUpdateModel.TargetDate.HasValue)
        {
            MaxInvestigationStartDate = DateTime.MaxValue;
        }
        else
        {
            MaxInvestigationStartDate = InvestigationUpdateModel.TargetDate.Value;
        }
    }
        
    private async Task GetLocationAndTypeUsersAsync()
    {
        // This asks for users eligible for the selected location and incident type. The Value
        // access relies on the caller having checked that LocationId is not null. The list is
        // drawn once the lead below is chosen, so the dialog shows the lead it holds.
        users = await lookupUiService.GetInvestigationModalUsersAsync(
            locationId: InvestigationUpdateModel.LocationId.Value,
            incidentType: InvestigationUpdateModel.Type,
            investigationId: investigationId);
        
        // An existing lead is never overwritten. If none is set and the current user is eligible
        // and holds the control panel permission, the user becomes lead. For audit copies this
        // needs a non-empty investigation id; for new investigations it needs an empty id.
        if (InvestigationUpdateModel.UserId == null && isFromAudit &&
            InvestigationUpdateModel.InvestigationId != Guid.Empty && 
            Users.Any(x => x.UserId == currentUserId) && 
            claimsUtility.HasPermissions(InvestigatePermissions.ControlPanel_Investigations))
        {
            InvestigationUpdateModel.UserId = currentUserId;
        }
        else if (InvestigationUpdateModel.UserId == null && InvestigationUpdateModel.InvestigationId == Guid.Empty && Users.Any(x => x.UserId == currentUserId) && claimsUtility.HasPermissions(InvestigatePermissions.ControlPanel_Investigations))
        {
            InvestigationUpdateModel.UserId = currentUserId;
        }
        else if (InvestigationUpdateModel.UserId == null && InvestigationUpdateModel.InvestigationId != Guid.Empty)
        {
            InvestigationUpdateModel.UserId = null;
        }

        // Raised by hand because the backing field was written directly, bypassing the property
        // setter.
        OnPropertyChanged(nameof(Users));
    }

    #endregion

    #region Data Subscribers

    /// <summary>
    /// Handlers are attached before the loads start so the values those loads push reach this view
    /// model. New investigations load team and extension data with Guid.Empty.
    /// </summary>
    private async Task SubscribeAndLoadLookupData()
    {
        subscriptionSink.Add(lookupUiService.Tags.Subscribe(OnNextTags));
        subscriptionSink.Add(lookupUiService.Consequences.Subscribe(OnNextConsequences));
        subscriptionSink.Add(lookupUiService.Extensions.Subscribe(OnNextExtensions));
        subscriptionSink.Add(userUiService.ExtensionInvestigations.Subscribe(OnNextExtensionInvestigations));
        subscriptionSink.Add(investigationToolbarUiService.InvestigationUsers.Subscribe(OnNextInvestigationUsers));

        // Categories are loaded here without a subscription in this view model.
        await  lookupUiService.LoadCategoriesAsync(false);
        await lookupUiService.LoadConsequencesAsync();
        await lookupUiService.LoadExtensionsAsync();
        await lookupUiService.LoadTagsAsync();
        await investigationToolbarUiService.LoadInvestigationUsers(investigationId ?? Guid.Empty);
        await userUiService.LoadExtensionInvestigations(investigationId ?? Guid.Empty);
    }

    private void OnNextConsequences(List<ConsequenceModel> consequences)
    {
        Consequences = consequences;
    }

    private void OnNextExtensionInvestigations(List<ExtensionInvestigationModel> extensionInvestigations)
    {
        ExtensionInvestigations = extensionInvestigations;
    }

    private void OnNextExtensions(List<ExtensionModel> extensions)
    {
        Extensions = extensions;
    }
        
    private void OnNextTags(List<TagModel> tags)
    {
        InvestigationTags = tags;
    }

    private void OnNextInvestigationUsers(List<InvestigationUserModel> investigationUsers)
    {
        InvestigationUsers = investigationUsers;
    }
    /// <summary>
    /// Runs as an async void handler, so the subscription does not wait for the lead lookup to
    /// finish; null emissions are ignored.
    /// </summary>
    private async void OnNextCurrentAudit(AuditModel incomingCurrentAudit)
    {
        if (incomingCurrentAudit != null)
        {
            InvestigationUpdateModel.LocationId = incomingCurrentAudit.LocationId;
            await FilterLookupsAndAssignLeadInvestigatorIfPossible();
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// Keeps the picker value and the model's location in sync and returns the lead lookup task so
    /// callers can await it.
    /// </summary>
    public Task SelectedLocationIdChanged(Guid? value)
    {
        SelectedLocationId = value;
        InvestigationUpdateModel.LocationId = value;

        // The field change is raised so location validation messages update immediately, before
        // the lead investigator lookup runs; a case's location is copied in before the form exists.
        EditContext?.NotifyFieldChanged(EditContext.Field(nameof(InvestigationUpdateModel.LocationId)));
        return FilterLookupsAndAssignLeadInvestigatorIfPossible();
    }

    #endregion
    
    /// <summary>
    /// Uses the same test as LocationAndIncidentTypeSelected: a non-empty location plus a non-empty
    /// type clears the tooltip, otherwise it asks for both.
    /// </summary>
    private void SetLeadInvestigatorToolTip()
    {
        if (InvestigationUpdateModel.LocationId != null && InvestigationUpdateModel.LocationId != Guid.Empty 
                                                        && !string.IsNullOrEmpty(InvestigationUpdateModel.Type))
        {
            LocationAndIncidentTypeSelected = true;
            LeadInvestigatorTooltip = string.Empty;
        }
        else
        {
            LocationAndIncidentTypeSelected = false;
            LeadInvestigatorTooltip = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.PleaseSelectLocationIncidentType;
        }
    }
        
    private async Task GetAvailableIncidentTypesAsync()
    {
        // Reads isFromAudit, so InitAsync must set that field before calling this.
        AvailableIncidentTypes = await investigationUiService.GetIncidentTypesforUserAsync(isFromAudit);
    }
    private async Task LoadLocationsAsync()
    {
        // Passes the model's location, or Guid.Empty when none is set yet.
        var locations = await lookupUiService.GetLocationsForModal(InvestigationUpdateModel.LocationId.GetValueOrDefault());
        Locations = locations;
    }
}
