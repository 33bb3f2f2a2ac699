/*
 * Backs a summary view for one investigation. InitAsync subscribes to the tag, category,
 * investigation-plus-admin-settings and comet-factor streams, then asks the services to load, so
 * the handlers fill the bound properties and work out the edit, approval, close and reopen flags.
 * Single-field edits go through SaveField, which validates the field on EditContext before sending
 * its JSON-serialized value to the update service. Location and category changes roll the model
 * back when that returns false. Closing is validated the same way and handed to the summary
 * service with the current comet factors and settings, and Dispose ends every subscription
 * collected in subscriptionSink.
 */
#nullable enable
using Comet.Common.Permissions;
using Comet.Model.Category;
using Comet.Model.Investigation;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Location;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.Models.Setting;
using Comet.Model.Tag;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components.Forms;
using Comet.Shared.Abstractions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.Json;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Utility;
using Comet.Application.Investigation.Services;
using SummaryResx = Comet.Resources.InvestigateModule.Investigation.Summary.Summary;

namespace Comet.Application.CometLite.Summary;

public class SummaryLiteViewModel : ViewModelBase, IDisposable
{
  #region Services
  private readonly ILookupUiService lookupUiService;
  private readonly IInvestigationStateUiService investigationStateUiService;
  private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
  private readonly IInvestigationSummaryUiService investigationSummaryUiService;
  private readonly IPdfSettingsUiService pdfSettingsUiService;
  private readonly ICometModalUiService cometModalUiService;
  private readonly IToastUiService toastUiService;
  private readonly IUserUiService userUiService;
  private readonly IInvestigationUiService investigationUiService;
  #endregion

  #region Fields
  private SettingCollection settings = null!;
  private string? backgroundInfo = null;
  private List<CategoryModel> categories = null!;
  private List<CategoryModel> filteredCategories = null!;
  /// <summary>
  /// Read once in the constructor from the EditInformationOnly permission, then combined into
  /// IsEdit on every investigation update.
  /// </summary>
  private bool userHasWritePermission = false;
  private List<InvestigationCometFactorNavModel> cometFactors = null!;
  private InvestigationModel? investigation;
  private DateTime maxInvestigationStartDate;
  private bool isEdit;
  private List<TagModel>? tags;
  private List<LocationModel>? locations;
  private bool showApproval = false;
  private bool buttonStatesLoaded = false;
  private bool canReopenInvestigation = false;
  private bool investigationLoaded = false;
  /// <summary>
  /// The location the investigation had when it last arrived from the state stream; LoadLocations
  /// passes it to the location lookup, or Guid.Empty when it is null.
  /// </summary>
  private Guid? initialLocationId;
  #endregion

  #region Lite views helpers
  /// <summary>
  /// Toolbar buttons for the rich text editor, shown in list order.
  /// </summary>
  public List<Syncfusion.Blazor.RichTextEditor.ToolbarItemModel> Tools { get; } = new()
    {
    new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Bold },
    new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Italic },
    new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Underline },
    new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.StrikeThrough },
    new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.OrderedList },
    new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.UnorderedList },
    new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel { Command = (Syncfusion.Blazor.RichTextEditor.ToolbarCommand)25 }
    };
  #endregion

  /// <summary>
  /// claimsUtility is used only here, for the permission check, and is not kept.
  /// </summary>
  public SummaryLiteViewModel(
    ILookupUiService lookupUiService,
    IInvestigationStateUiService investigationStateUiService,
    IInvestigationCometFactorUiService investigationCometFactorUiService,
    ClaimsUtility claimsUtility,
    IInvestigationSummaryUiService investigationSummaryUiService,
    IPdfSettingsUiService pdfSettingsUiService,
    ICometModalUiService cometModalUiService,
    IToastUiService toastUiService,
    IUserUiService userUiService,
    IInvestigationUiService investigationUiService
  )
  {
    this.lookupUiService = lookupUiService;
    this.investigationStateUiService = investigationStateUiService;
    this.investigationCometFactorUiService = investigationCometFactorUiService;
    // Gives bindings and validation a context before InitAsync replaces it with one over the
    // loaded investigation.
    this.EditContext = new EditContext(new InvestigationModel());
    this.investigationSummaryUiService = investigationSummaryUiService;
    this.pdfSettingsUiService = pdfSettingsUiService;
    this.cometModalUiService = cometModalUiService;
    this.toastUiService = toastUiService;
    this.userUiService = userUiService;
    this.investigationUiService = investigationUiService;
    userHasWritePermission = claimsUtility.HasPermissions(InvestigatePermissions.EditInformationOnly);
  }

  public List<CategoryModel> Categories
  {
    get => categories;
    set => SetValue(ref categories, value);
  }

  public List<CategoryModel> FilteredCategories
  {
    get => filteredCategories;
    set => SetValue(ref filteredCategories, value, true);
  }

  /// <summary>
  /// Holds every subscription made in InitAsync so that Dispose can end them together.
  /// </summary>
  private readonly CompositeDisposable subscriptionSink = new();

  public List<InvestigationCometFactorNavModel> CometFactors
  {
    get => cometFactors;
    set => SetValue(ref cometFactors, value, true);
  }

  public EditContext EditContext
  {
    get; set;
  }

  public InvestigationModel Investigation
  {
    get => investigation!;
    set => SetValue(ref investigation, value);
  }

  public bool IsEdit
  {
    get => isEdit;
    set => SetValue(ref isEdit, value);
  }

  public List<TagModel> Tags
  {
    get => tags!;
    set => SetValue(ref tags, value);
  }

  public List<LocationModel> Locations
  {
    get => locations!;
    set => SetValue(ref locations, value);
  }

  public bool ShowApproval
  {
    get => showApproval;
    set => SetValue(ref showApproval, value);
  }

  public bool ButtonStatesLoaded
  {
    get => buttonStatesLoaded;
    set => SetValue(ref buttonStatesLoaded, value);
  }

  public bool CanReopenInvestigation
  {
    get => canReopenInvestigation;
    set => SetValue(ref canReopenInvestigation, value);
  }

  public bool InvestigationLoaded
  {
    get => investigationLoaded;
    set => SetValue(ref investigationLoaded, value);
  }

  private string? closeButtonContent;
  public string CloseButtonContent
  {
    // Falls back to the default label whenever no text has been set, so the getter never returns
    // null.
    get => closeButtonContent ?? Comet.Resources.InvestigateModule.Investigation.SummaryLite.SummaryLite.CloseInvestigation;
    set => SetValue(ref closeButtonContent, value);
  }

  public DateTime MaxInvestigationStartDate
  {
    get => maxInvestigationStartDate;
    set => SetValue(ref maxInvestigationStartDate, value);
  }

  // Flag to show or hide the close button
  public bool ShowCloseButton { get; private set; }

  /// <summary>
  /// Ends all subscriptions so the stream handlers no longer run against this instance.
  /// </summary>
  public void Dispose()
  {
    subscriptionSink?.Dispose();
  }

  public async Task InitAsync(Guid investigationId)
  {
    // Subscriptions are made before the loads below so that the values those loads publish reach
    // the handlers.
    subscriptionSink.Add(lookupUiService.Tags.Subscribe(OnNextTags));
    subscriptionSink.Add(lookupUiService.Categories.Subscribe(OnNextCategories));
    // CombineLatest fires only once both the investigation and the admin settings have emitted,
    // and then again on each later emission of either, pairing the newest value of each.
    subscriptionSink.Add(
        investigationStateUiService.CurrentInvestigation
        .CombineLatest(pdfSettingsUiService.AdminSettings)
        .Subscribe(OnNextInvestigationAndSettings));

    // Subscribe to comet factors list
    subscriptionSink.Add(investigationCometFactorUiService.CurrentCometFactors.Subscribe(OnNextInvestigationCometFactors));

    // Loading the investigation first lets the handler set initialLocationId before LoadLocations
    // reads it, provided both combined streams have emitted by then.
    await investigationStateUiService.InitAsync(investigationId);
    await investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);
    await LoadLocations();
    await lookupUiService.InitAsync();
    // Rebuilt over the loaded investigation so that SaveField and CloseInvestigation validate the
    // real model; this needs the handler to have set Investigation before this line.
    EditContext = new EditContext(Investigation);
    ButtonStatesLoaded = true;
  }

  /// <summary>
  /// Runs on each combined emission: it stores settings and the investigation, recomputes every
  /// flag, and selects the first investigation event, which needs InvestigationEvents to hold at
  /// least one entry.
  /// </summary>
  private void OnNextInvestigationAndSettings((InvestigationModel, SettingCollection) result)
  {
    settings = result.Item2;
    Investigation = result.Item1;
    // The close button shows only when neither the investigation nor the admin settings require
    // approval.
    ShowCloseButton = !Investigation.ApprovalRequired
    && !settings.InvestigationApproval;
    this.initialLocationId = this.investigation!.LocationId;
    // Editing needs an open, unarchived, undeleted investigation plus the edit permission; if any
    // one of these fails, the summary is read-only.
    IsEdit = !investigation.IsClosed && !investigation.Archived && !investigation.IsDeleted && userHasWritePermission;
    // && binds before ||, so this reads (open and approval enabled in settings) or the
    // investigation's own ShowApproval. For example, a closed investigation with ShowApproval
    // false gives false, while ShowApproval true gives true whatever the status.
    ShowApproval = !Investigation.IsClosed && settings.InvestigationApproval || Investigation.ShowApproval;
    CanReopenInvestigation = investigation.IsInvestigator && investigation.IsClosed
                              && !investigation.Archived && !investigation.IsDeleted;
    InvestigationLoaded = this.Investigation != null;

    // Set the inv currentEvent
    this.investigationStateUiService.SetSelectedEvent(this.investigation.InvestigationEvents[0]);
  }

  public void OnNextInvestigationCometFactors(List<InvestigationCometFactorNavModel> incomingCometFactors)
  {
    this.CometFactors = incomingCometFactors;
  }

  private void OnNextCategories(List<CategoryModel> categories)
  {
    Categories = categories;
    // The filter depends on the category list, so it is rebuilt each time the list changes.
    LoadFilteredCategories();
  }

  private void OnNextTags(List<TagModel> tags)
  {
    Tags = tags;
  }

  public async Task OnLocationChange(Guid? newLocation)
  {
    // Don't do anything if selecting the same item
    if (this.Investigation.LocationId != newLocation)
    {
      // Nothing changes unless the user confirms; if they cancel, the model and the stored
      // location stay as they were.
      bool confirmed = await cometModalUiService.ConfirmOkCancel(
        SummaryResx.ChangeLocation,
        SummaryResx.ChangeLocationMes);

      if (confirmed)
      {
        // The new location is placed on the model before the save, so validation checks it, and
        // the previous one is put back when the save does not succeed.
        var previousLocationId = Investigation.LocationId;
        Investigation.LocationId = newLocation;
        if (await SaveField("LocationId", newLocation.ToString()))
        {
          // Check if any user is not able to access the investigation to warn about permissions
          if (userUiService.CheckIfAnyUsersCantAccessLocation(Investigation.InvestigationUsers, Locations, Investigation.LocationId))
          {
            // When this prompt returns false, the team modal opens for the investigation.
            if (!await cometModalUiService.ConfirmYesNoAsync(SummaryResx.LocationChanged, SummaryResx.LocationChangedMes, Comet.Resources.Common.Common.No, SummaryResx.ManageTeam))
            {
              await cometModalUiService.ShowInvestigationTeamsConfirmationModal(investigation!.InvestigationId);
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

  public async Task OnCategoriesChange(List<Guid>? categoryIds)
  {
    // As with location, the new CategoryIds are validated on the model and put back when the save
    // does not succeed.
    var previousCategoryIds = investigation!.CategoryIds;
    investigation.CategoryIds = categoryIds;
    if (!await SaveField("CategoryIds", categoryIds))
    {
      investigation.CategoryIds = previousCategoryIds;
    }
  }

  private async Task LoadLocations()
  {
    // The lookup is keyed by the investigation's initial location, so it reflects the location
    // held when the investigation last arrived, not later unsaved selections.
    Locations = await lookupUiService.GetLocationsForModal(initialLocationId ?? Guid.Empty);
  }

  public async Task CloseInvestigation()
  {
    // The label reads Closing while the service call runs. It is reset afterwards, including when
    // validation fails and nothing is sent.
    CloseButtonContent = Comet.Resources.InvestigateModule.Investigation.SummaryLite.SummaryLite.Closing;
    // Validate checks the whole model, so closing is blocked while any field has a validation
    // message.
    if (EditContext.Validate())
    {
      // Close investigation
      await investigationSummaryUiService.CloseInvestigation(
        this.Investigation,
        CometFactors,
        settings);
    }
    CloseButtonContent = Comet.Resources.InvestigateModule.Investigation.SummaryLite.SummaryLite.CloseInvestigation;
  }

  public async Task ReOpenInvestigation()
  {
    // Reopen investigation
    await investigationSummaryUiService.ReOpenInvestigation(this.Investigation);
  }

  public void LoadFilteredCategories()
  {
    // Categories already assigned to the investigation are collected first so they stay selectable
    // even when their incident types do not include the investigation's type.
    List<CategoryModel> filterByInvestigationCategories = new();
    if (Categories != null)
    {
      if (Investigation.CategoryIds != null)
      {
        filterByInvestigationCategories = Categories.Where(x => Investigation.CategoryIds.Contains(x.CategoryId)).ToList();
      }
      //Grab categories that match the correct type
      FilteredCategories = Categories.Where(x => x.IncidentTypes.Contains(Investigation.Type)).Union(filterByInvestigationCategories).ToList();
    }
  }

  /// <summary>
  /// Curried form of SaveField for component bindings: the returned delegate saves under the fixed
  /// field name with whatever value it is given.
  /// </summary>
  public Func<TValue, Task<bool>> SaveField<TValue>(string fieldName)
  {
    return fieldValue => SaveField(fieldName, fieldValue);
  }

  public Task<bool> SaveField<TValue>(string fieldName, TValue fieldValue)
  {
    // Validate the specific field
    FieldIdentifier fieldIdentifier = EditContext.Field(fieldName);
    EditContext.NotifyFieldChanged(fieldIdentifier);
    // Any message for this field makes the save fail without a service call; the location and
    // category handlers use that false to restore the previous value.
    if (EditContext.GetValidationMessages(fieldIdentifier).Any())
    {
      return Task.FromResult(false);
    }

    // Save field
    return investigationUiService.UpdateInvestigationByFieldAsync(investigation!.InvestigationId, new AutoSaveFieldModel
    {
      FieldName = fieldName,
      FieldValue = JsonSerializer.Serialize(fieldValue)
    });
  }
}
