/*
 * Backs an investigation summary screen. InitAsync subscribes to streams for tags, the current
 * investigation paired with admin settings, and comet factors, then starts the service loads that
 * make those streams emit. Each investigation emission recomputes the edit, approval, close and
 * reopen flags, rebuilds the EditContext and the latent factor lists, and may prefill the Issues
 * text. Field edits are auto-saved one field at a time through SaveField after per-field
 * validation, and category and location changes are rolled back locally when the save fails. All
 * subscriptions live in one CompositeDisposable that Dispose releases.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Settings;
using Comet.Model;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.Location;
using Comet.Model.Models.Setting;
using Comet.Model.Report;
using Comet.Model.Tag;
using Comet.Common.Permissions;
using Comet.Data.ViewModel.InvestigationReport;
using Comet.Resources.Common;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Utility;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using Syncfusion.Blazor.RichTextEditor;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Linq;
using Comet.Shared.Components.Uploader;
using System.Text.Json;
using Comet.Model.Investigation;
using Comet.Model.Models.AutoSaveTextField;
using InvestigationSummary = Comet.Resources.InvestigateModule.Investigation.Summary.Summary;

namespace Comet.Application.Investigation.Summary;

public class SummaryViewModel : ViewModelBase, IDisposable
{
    #region fields

    private readonly IOptionsMonitor<CometSettings> cometSettings;
    private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly IInvestigationUiService investigationUiService;
    private readonly IJSRuntime jsRuntime;
    private readonly ILookupUiService lookupUiService;
    private readonly IInvestigationSummaryUiService investigationSummaryUiService;
    private readonly IPdfSettingsUiService pdfSettingsUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IToastUiService toastUiService;
    private readonly IUserUiService userUiService;
    /// <summary>
    /// Worked out once in the constructor from the user's claims, so a permission change while the
    /// view model lives is not picked up; IsEdit combines it with the investigation's state.
    /// </summary>
    private readonly bool userHasWritePermission;
    /// <summary>
    /// Null until the combined investigation and settings stream first emits; it feeds the approval
    /// and close-button flags and is handed on when closing.
    /// </summary>
    private SettingCollection settings;
    private List<LocationModel> locations;
    private List<InvestigationCometFactorNavModel> cometFactors;
    private EditContext editContext;
    private List<InvestigationEventDataModel> eventDataLatentFactors;
    private List<InvestigationEventModel> eventLatentFactors;
    private bool hasInvestigation;
    private InvestigationModel investigation;
    private bool isEdit;
    private IEnumerable<InvestigationLatentFactorSummaryModel> latentFactors;
    private bool showDownloadTermsOfReferenceButton;
    private List<TagModel> tags;
    private bool buttonStatesLoaded;
    private bool showApproval;
    private bool canReopenInvestigation;
    private string closeButtonContent;
    /// <summary>
    /// Captured from each investigation emission and read only by LoadLocations at the end of
    /// InitAsync; if nothing has arrived by then, it is null and the default value is passed.
    /// </summary>
    private Guid? initialLocationId;
    /// <summary>
    /// Collects every subscription made in InitAsync so Dispose can end them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private readonly List<string> wordDoc = new() { "application/msword", "docx" };
    private readonly List<string> pdf = new() { "application/pdf", "pdf" };

    #endregion

    #region properties

    /// <summary>
    /// Seven commands for the rich text editor's toolbar, shared by every editor bound to this
    /// list.
    /// </summary>
    public readonly List<ToolbarItemModel> Tools = new()
    {
        new ToolbarItemModel { Command = ToolbarCommand.Bold },
        new ToolbarItemModel { Command = ToolbarCommand.Italic },
        new ToolbarItemModel { Command = ToolbarCommand.Underline },
        new ToolbarItemModel { Command = ToolbarCommand.OrderedList },
        new ToolbarItemModel { Command = ToolbarCommand.UnorderedList },
        new ToolbarItemModel { Command = ToolbarCommand.CreateLink },
        new ToolbarItemModel { Command = ToolbarCommand.Image }
    };



    public List<InvestigationCometFactorNavModel> CometFactors
    {
        get => cometFactors;
        set => SetValue(ref cometFactors, value);
    }

    public EditContext EditContext
    {
        get => editContext;
        set => SetValue(ref editContext, value);
    }


    public List<InvestigationEventDataModel> EventDataLatentFactors
    {
        get => eventDataLatentFactors;
        set => SetValue(ref eventDataLatentFactors, value);
    }

    public List<InvestigationEventModel> EventLatentFactors
    {
        get => eventLatentFactors;
        set => SetValue(ref eventLatentFactors, value);
    }

    public bool IsInvestigationLoaded
    {
        get => hasInvestigation;
        set => SetValue(ref hasInvestigation, value);
    }

    public bool IsEdit // this is to toggle if inputs are allowed or not
    {
        get => isEdit;
        set => SetValue(ref isEdit, value, false);
    }

    public IEnumerable<InvestigationLatentFactorSummaryModel> LatentFactors
    {
        get => latentFactors;
        set => SetValue(ref latentFactors, value, false);
    }


    public bool ShowDownloadTermsOfReferenceButton
    {
        get => showDownloadTermsOfReferenceButton;
        set => SetValue(ref showDownloadTermsOfReferenceButton, value, false);
    }

    public List<TagModel> Tags
    {
        get => tags;
        set => SetValue(ref tags, value);
    }

    public bool ButtonStatesLoaded
    {
        get => buttonStatesLoaded;
        set => SetValue(ref buttonStatesLoaded, value, false);
    }

    public bool ShowApproval
    {
        get => showApproval;
        set => SetValue(ref showApproval, value, false);
    }

    public bool CanReopenInvestigation
    {
        get => canReopenInvestigation;
        set => SetValue(ref canReopenInvestigation, value, false);
    }

    public string CloseButtonContent
    {
        // Falls back to the close-investigation resource text while no other text has been set.
        get => closeButtonContent ?? InvestigationSummary.CloseInvestigation;
        set => SetValue(ref closeButtonContent, value, false);
    }

    public InvestigationModel Investigation
    {
        get => investigation;
        set => SetValue(ref investigation, value);
    }

    public List<LocationModel> Locations
    {
        get => locations;
        set => SetValue(ref locations, value, false);
    }

    /// <summary>
    /// Compares Status with a fixed status code and reads Investigation, so it needs an
    /// investigation to be loaded; IsEdit uses the model's own IsClosed flag instead.
    /// </summary>
    public bool IsClosed => Investigation.Status == "CLS";

    /// <summary>
    /// Assigned directly in OnNextInvestigationAndSettings rather than through SetValue like the
    /// other flags.
    /// </summary>
    public bool ShowCloseButton { get; private set; } = false;

    #endregion

    #region Methods

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    /// <summary>
    /// This method loads the data for the Investigation Summary screen
    /// </summary>
    public async Task InitAsync(Guid investigationId)
    {
        // The subscriptions are made before the loads below so that values those loads push are
        // received.
        subscriptionSink.Add(
            lookupUiService.Tags.Subscribe(OnNextTags)
        );
        // CombineLatest emits only once both streams have produced a value, then again on every
        // new value from either, handing over the latest pair as a tuple.
        subscriptionSink.Add(
            investigationStateUiService
                .CurrentInvestigation
                .CombineLatest(pdfSettingsUiService.AdminSettings)
                .Subscribe(OnNextInvestigationAndSettings)
        );

        subscriptionSink.Add(
            investigationCometFactorUiService.AllCometFactors.Subscribe(OnNextInvestigationCometFactors));

        // The loads run one after another; LoadLocations comes last so it can use the location
        // captured when the investigation stream emits.
        await investigationStateUiService.InitAsync(investigationId);
        await investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);
        await lookupUiService.InitAsync();
        await LoadLocations();
        // Set only after every load has finished; if any await throws, it stays false.
        ButtonStatesLoaded = true;
    }

    private void OnNextInvestigationAndSettings((InvestigationModel investigationModel, SettingCollection settingCollection) result)
    {
        settings = result.settingCollection;
        Investigation = result.investigationModel;

        // && binds tighter than ||, so this reads (not closed and approval setting on) or the
        // model's ShowApproval; a closed investigation with ShowApproval true still shows
        // approval.
        ShowApproval = !IsClosed && settings.InvestigationApproval || Investigation.ShowApproval;
        // The close button shows only when the investigation needs no approval and the approval
        // setting is off.
        ShowCloseButton = !Investigation.ApprovalRequired && !settings.InvestigationApproval;

        initialLocationId = investigation.LocationId;
        // Inputs are editable only for an open, unarchived, undeleted investigation and a user
        // with write permission.
        IsEdit = !investigation.IsClosed && !investigation.Archived && !investigation.IsDeleted &&
                 userHasWritePermission;
        // A new EditContext is made for each emission, so earlier validation state is dropped and
        // SaveField validates against the latest model.
        EditContext = new EditContext(Investigation);
        ShowDownloadTermsOfReferenceButton = investigation.InvestigationFileId.HasValue;
        CanReopenInvestigation = investigation.IsInvestigator && IsClosed && !investigation.Archived && !investigation.IsDeleted;
        IsInvestigationLoaded = true;

        // A null IsLatentFactor counts as false.
        EventLatentFactors = investigation.InvestigationEvents.Where(x => x.IsLatentFactor.GetValueOrDefault())
            .ToList();

        EventDataLatentFactors = GetInvestigationEventDataLatentFactors(result.investigationModel);

        // Must follow the two assignments above, because GetLatentFactors reads EventLatentFactors
        // and EventDataLatentFactors.
        LatentFactors = GetLatentFactors();

        // Runs after LatentFactors is set, since it decides from that list whether to prefill
        // Issues.
        LoadLatentFactorSummary();
    }

    private void OnNextInvestigationCometFactors(List<InvestigationCometFactorNavModel> incomingCometFactors)
    {
        CometFactors = incomingCometFactors;
    }

    private async Task LoadLocations()
    {
        Locations = await lookupUiService.GetLocationsForModal(initialLocationId.GetValueOrDefault());
    }

    private void OnNextTags(List<TagModel> tags)
    {
        Tags = tags;
    }

    /// <summary>
    /// Returns a delegate bound to one field name, so a component can call it with only the new
    /// value.
    /// </summary>
    public Func<TValue, Task<bool>> SaveField<TValue>(string fieldName)
    {
        return (fieldValue) => SaveField(fieldName, fieldValue);
    }

    /// <summary>
    /// Validation reads the model's current value, so callers put the new value on the model before
    /// calling. NotifyFieldChanged runs the field's validators; if any message results, false is
    /// returned and nothing is sent. Otherwise the value is JSON-serialized and the service's
    /// result is returned as the save outcome.
    /// </summary>
    public Task<bool> SaveField<TValue>(string fieldName, TValue fieldValue)
    {
        var fieldIdentifier = EditContext.Field(fieldName);

        EditContext.NotifyFieldChanged(fieldIdentifier);

        if (EditContext.GetValidationMessages(fieldIdentifier).Any())
        {
            return Task.FromResult(false);
        }

        return investigationUiService.UpdateInvestigationByFieldAsync(investigation.InvestigationId,
            new AutoSaveFieldModel()
            {
                FieldName = fieldName,
                FieldValue = JsonSerializer.Serialize(fieldValue)
            });
    }

    public async Task OnCategoriesChange(List<Guid> categoryIds)
    {
        // The new value is placed on the model so validation checks it, and the previous value is
        // put back when the save does not succeed, keeping the local copy in step with what was
        // stored.
        var previousCategoryIds = investigation.CategoryIds;
        investigation.CategoryIds = categoryIds;
        if (!await SaveField("CategoryIds", categoryIds))
        {
            investigation.CategoryIds = previousCategoryIds;
        }
    }

    /// <summary>
    /// Nothing happens when the location is unchanged or the user cancels the confirmation.
    /// </summary>
    public async Task OnLocationChange(Guid? newLocation)
    {
        if (Investigation.LocationId != newLocation)
        {
            if (await cometModalUiService.ConfirmOkCancel(InvestigationSummary.ChangeLocation,
                    InvestigationSummary.ChangeLocationMes))
            {
                // The new location is applied locally before the save, so validation checks it,
                // and before the access check, which reads Investigation.LocationId. The previous
                // one is put back when the save does not succeed.
                var previousLocationId = Investigation.LocationId;
                Investigation.LocationId = newLocation;
                // A cleared location (null) fails the model's Required check, so it is not saved.
                if (await SaveField("LocationId", newLocation.ToString()))
                {
                    // Checked only after a successful save, against the location list loaded in
                    // InitAsync and the newly applied location.
                    if (userUiService.CheckIfAnyUsersCantAccessLocation(Investigation.InvestigationUsers, Locations,
                            Investigation.LocationId))
                    {
                        // When this dialog returns false, the team management modal opens for the
                        // investigation.
                        if (!await cometModalUiService.ConfirmYesNoAsync(InvestigationSummary.LocationChanged, 
                                InvestigationSummary.LocationChangedMes, Comet.Resources.Common.Common.No,
                                InvestigationSummary.ManageTeam))
                        {
                            await cometModalUiService.ShowInvestigationTeamsConfirmationModal(investigation.InvestigationId);
                        }
                    }
                }
                else
                {
                    Investigation.LocationId = previousLocationId;
                }
            }
        }
    }
    
    public async Task CloseInvestigation()
    {
        // Validate runs every validator on the model; when it fails, nothing is sent and the
        // button text is reset below.
        if (EditContext.Validate())
        {
            // Meant to block against multiple clicks.  
            CloseButtonContent = InvestigationSummary.Closing;
            // The close call receives the loaded comet factors and the settings from the last
            // stream emission along with the investigation.
            await investigationSummaryUiService.CloseInvestigation(investigation,  CometFactors, settings);
        }
        // Restores the text after the close finishes or validation fails; an exception from the
        // close call skips this line.
        CloseButtonContent = InvestigationSummary.CloseInvestigation;
    }

    public async Task ReOpenInvestigation()
    {
        await investigationSummaryUiService.ReOpenInvestigation(investigation);
    }

    public async Task OnTermsOfReferenceUpload(UploadFormEventArgs args)
    {
        // Only the uploaded content and the investigation id are passed; how the file is stored is
        // left to the service.
        await investigationSummaryUiService.UploadTermsOfReference(investigation.InvestigationId, args.Content);
    }

    public async Task DownloadTermsOfReference()
    {
        // Does nothing when no terms-of-reference file is attached.
        if (investigation.InvestigationFileId.HasValue)
        {
            var attachmentId = investigation.InvestigationFileId.Value;
            var content = await investigationUiService.DownloadDocument(attachmentId);
            var type = await investigationUiService.GetDocumentType(attachmentId);

            // Calls a browser-side function with the bytes, a file name built from the
            // terms-of-reference resource text and the investigation name, and the content type
            // fetched above; no extension is added here.
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray",
                new
                {
                    byteArray = content,
                    fileName = $"{InvestigationSummary.TermsOfReference} - {investigation.Name}",
                    contentType = type
                });
        }
    }

    /// <summary>
    /// Event-level latent factors come first, then event-data ones, each mapped to the same summary
    /// shape with its own id and five category flags; an empty list results when neither exists.
    /// </summary>
    private List<InvestigationLatentFactorSummaryModel> GetLatentFactors()
    {
        var latentFactors = new List<InvestigationLatentFactorSummaryModel>();

        if (EventLatentFactors?.Any() ?? false)
        {
            latentFactors.AddRange(EventLatentFactors.Select(x =>
                new InvestigationLatentFactorSummaryModel(x.InvestigationEventId, x.Description,
                    x.LatentFactor.IsCommunication, x.LatentFactor.IsOperating, x.LatentFactor.IsManagement,
                    x.LatentFactor.IsEquipment, x.LatentFactor.IsTraining)));
        }

        if (EventDataLatentFactors?.Any() ?? false)
        {
            latentFactors.AddRange(EventDataLatentFactors.Select(x =>
                new InvestigationLatentFactorSummaryModel(x.InvestigationEventDataId, x.Description,
                    x.LatentFactor.IsCommunication, x.LatentFactor.IsOperating, x.LatentFactor.IsManagement,
                    x.LatentFactor.IsEquipment, x.LatentFactor.IsTraining)));
        }

        return latentFactors;
    }

    private List<InvestigationEventDataModel> GetInvestigationEventDataLatentFactors(InvestigationModel investigation)
    {
        // Skips events whose data list is null or empty, flattens the rest and keeps items whose
        // IsLatentFactor is true, treating null as false.
        return investigation.InvestigationEvents.Where(x => x.InvestigationEventDatas?.Any() ?? false)
            .SelectMany(x => x.InvestigationEventDatas).Where(x => x.IsLatentFactor.GetValueOrDefault())
            .ToList();
    }

    private void LoadLatentFactorSummary()
    {
        // Prefills only when there are latent factors and Issues is null or empty, so text the
        // user has already written is not replaced.
        if ((LatentFactors?.Any() ?? false) && string.IsNullOrEmpty(investigation.Issues))
        {
            GetLatentFactorSummary();
        }
    }

    private void GetLatentFactorSummary()
    {
        // Builds HTML text: a heading line, then a description line and a categories line per
        // factor; with two factors that is the heading plus four lines, each factor block ending
        // in two breaks.
        Investigation.Issues = InvestigationSummary.InvestigationIssuesMes + " <br/> <br/>";
        foreach (var latentFactor in LatentFactors ?? Array.Empty<InvestigationLatentFactorSummaryModel>())
        {
            Investigation.Issues +=
                $"{InvestigationSummary.Description} - {latentFactor.Description} <br/>" +
                $"{InvestigationSummary.Categories} - {latentFactor.CategoriesDescription} <br/> <br/>";
        }
    }

    #endregion

    #region Constructors

    public SummaryViewModel(ILookupUiService lookupUiService, IInvestigationStateUiService investigationStateUiService,
        IInvestigationUiService investigationUiService, IInvestigationCometFactorUiService investigationCometFactorUiService,
        IJSRuntime jsRuntime, ClaimsUtility claimsUtility, IInvestigationSummaryUiService investigationSummaryUiService,
        IPdfSettingsUiService pdfSettingsUiService, ICometModalUiService cometModalUiService, IToastUiService toastUiService,
        IUserUiService userUiService)
    {
        this.lookupUiService = lookupUiService;
        this.investigationStateUiService = investigationStateUiService;
        this.investigationUiService = investigationUiService;
        this.investigationCometFactorUiService = investigationCometFactorUiService;
        this.jsRuntime = jsRuntime;
        this.pdfSettingsUiService = pdfSettingsUiService;
        this.investigationSummaryUiService = investigationSummaryUiService;
        this.cometModalUiService = cometModalUiService;
        this.toastUiService = toastUiService;
        this.userUiService = userUiService;
        // The permission is checked once here and held in a readonly field.
        userHasWritePermission = claimsUtility.HasPermissions((PermissionSet)InvestigatePermissions.WriteInvestigationSummary);
        // Gives bindings an EditContext over an empty model until the first investigation arrives
        // and replaces it.
        EditContext = new EditContext(new InvestigationModel());
    }

    #endregion
}
