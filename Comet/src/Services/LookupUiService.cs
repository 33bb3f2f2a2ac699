/*
 * Caches shared lookup lists (categories, consequences, extensions, locations, tags, users and
 * affected parties) for the UI. Each load method fetches one list from its REST service and pushes
 * it into a ReplaySubject holding one value, so subscribers to the matching observable receive the
 * latest list at once, even if they subscribe after the load. InitAsync runs the loads in
 * sequence. Locations are fetched from the server only once and afterwards served from the subject
 * unless SetLocations replaces them. The Get methods at the end query the REST services directly
 * and publish nothing.
 */
using Comet.Model.Category;
using Comet.Model.Consequence;
using Comet.Model.Extension;
using Comet.Model.Location;
using Comet.Model.Tag;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Model.Models.AffectedParty;
using Comet.Model.Models.User;

namespace Comet.Services;

/// <summary>
///   Exposes categories for consumption.
/// </summary>
public class LookupUiService : ILookupUiService, IUiService {
  private readonly ICategoryRestService categoryRestService;

  private readonly IConsequenceRestService consequenceRestService;

  private readonly IExtensionRestService extensionRestService;

  private readonly ILocationRestService locationRestService;

  /// <summary>
  /// Set once locations have been published, by a load or by SetLocations; LoadLocationsAsync then
  /// reads the subject instead of calling the server.
  /// </summary>
  private bool locationsLoaded;

  private bool userLocationsLoaded;

  private readonly ITagRestService tagRestService;

  private readonly IUserRestService userRestService;

  private readonly IAffectedPartyRestService affectedPartyRestService;

  /// <summary>
  /// Each subject replays only its last value, so every new load replaces what later subscribers
  /// see.
  /// </summary>
  private readonly ReplaySubject<List<CategoryModel>> categorySubject = new(1);

  private readonly ReplaySubject<List<ConsequenceModel>> consequencesSubject = new(1);

  private readonly ReplaySubject<List<ExtensionModel>> extensionsSubject = new(1);

  private readonly ReplaySubject<List<LocationModel>> locationsSubject = new(1);

  private readonly ReplaySubject<List<LocationModel>> userLocationsSubject = new(1);

  private readonly ReplaySubject<List<TagModel>> tagSubject = new(1);

  private readonly ReplaySubject<List<UserModel>> usersSubject = new(1);

  private readonly ReplaySubject<List<AffectedPartyModel>> affectedPartiesSubject = new(1);

  public LookupUiService(
    ITagRestService tagRestService,
    ILocationRestService locationRestService,
    ICategoryRestService categoryRestService,
    IConsequenceRestService consequenceRestService,
    IExtensionRestService extensionRestService,
    IUserRestService userRestService,
    IAffectedPartyRestService affectedPartyRestService) {
    this.tagRestService = tagRestService;
    this.locationRestService = locationRestService;
    this.categoryRestService = categoryRestService;
    this.consequenceRestService = consequenceRestService;
    this.extensionRestService = extensionRestService;
    this.userRestService = userRestService;
    this.affectedPartyRestService = affectedPartyRestService;
  }

  public IObservable<List<CategoryModel>> Categories => categorySubject.AsObservable();

  public IObservable<List<ConsequenceModel>> Consequences => consequencesSubject.AsObservable();

  public IObservable<List<ExtensionModel>> Extensions => extensionsSubject.AsObservable();

  public IObservable<List<LocationModel>> Locations => locationsSubject.AsObservable();

  public IObservable<List<LocationModel>> UserLocations => userLocationsSubject.AsObservable();

  public IObservable<List<TagModel>> Tags => tagSubject.AsObservable();

  public IObservable<List<UserModel>> Users => usersSubject.AsObservable();

  public IObservable<List<AffectedPartyModel>> AffectedParties => affectedPartiesSubject.AsObservable();

  /// <summary>
  /// Asynchronously initializes the system by loading categories, consequences, extensions, tags, locations, users and affected parties.
  /// </summary>
  public async Task InitAsync() {
    // Loads run one after another; if one throws, the later ones are skipped and their observables
    // are not refreshed.
    await LoadCategoriesAsync();
    await LoadConsequencesAsync();
    await LoadExtensionsAsync();
    await LoadTagsAsync();
    await LoadLocationsAsync();
    await LoadUsersAsync();
    await LoadAffectedPartiesAsync();
  }

  /// <summary>
  /// The published list follows the flag of the latest call, so a call with includeDeleted true
  /// replaces the Categories value with a list that contains deleted entries.
  /// </summary>
  public async Task<List<CategoryModel>> LoadCategoriesAsync(bool includeDeleted = false) {
    var categories = await categoryRestService.GetAllAsync(includeDeleted);
    categorySubject.OnNext(categories);
    return categories;
  }

  public async Task LoadConsequencesAsync() {
    var consequences = await consequenceRestService.GetAllAsync();
    // ToList turns the fetched sequence into the List type the subject carries.
    consequencesSubject.OnNext(consequences.ToList());
  }

  public async Task LoadExtensionsAsync() {
    var extensions = await extensionRestService.GetAllAsync();
    extensionsSubject.OnNext(extensions);
  }

  public async Task<List<LocationModel>> LoadLocationsAsync() {
    if (locationsLoaded) {
      // A ReplaySubject(1) that already has a value hands it back at once, so this returns the
      // cached list without a request.
      var locations = await locationsSubject.FirstAsync();
      return locations;
    }
    else {
      // Passing true includes archived locations; the flag is set only after the request returns,
      // so a failed fetch is tried again on the next call.
      var locations = await locationRestService.GetAllAsync(true);
      locationsLoaded = true;
      locationsSubject.OnNext(locations);
      return locations;
    }
  }

  /// <summary>
  /// Lets a caller publish a list it already holds; setting the flag stops the next
  /// LoadLocationsAsync from overwriting it with a server fetch.
  /// </summary>
  public void SetLocations(List<LocationModel> locations) {
    locationsLoaded = true; // Ensure no conflicts with the getter
    locationsSubject.OnNext(locations);
  }

  public async Task<List<TagModel>> LoadTagsAsync() {
    var tags = await tagRestService.GetAllAsync();
    tagSubject.OnNext(tags);
    return tags;
  }

  public async Task LoadUsersAsync() {
    var users = await userRestService.GetAllAsync();
    usersSubject.OnNext(users);
  }

  public async Task<List<AffectedPartyModel>> LoadAffectedPartiesAsync() {
    var affectedParties = await affectedPartyRestService.GetAffectedPartiesAsync();
    affectedPartiesSubject.OnNext(affectedParties);
    return affectedParties;
  }

  /// <summary>
  /// These queries pass through: results go straight back to the caller and are neither cached nor
  /// published to the observables.
  /// </summary>
  public async Task<List<ModalUserModel?>> GetInvestigationModalUsersAsync(Guid locationId, string? incidentType = null, Guid? investigationId = null) {
    return await userRestService.GetInvestigationModalUsersAsync(locationId, incidentType, investigationId);
  }

  public async Task<List<UserModel>> GetInvestigationTeamModalUsersAsync(Guid locationId, string incidentType, Guid? investigationId = null) {
    return await userRestService.GetInvestigationTeamModalUsersAsync(locationId, incidentType, investigationId);
  }

  public async Task<List<ModalUserModel>> GetAuditModalUsersAsync(Guid locationId, string? inspectionType = null) {
    return await userRestService.GetAuditModalUsersAsync(locationId, inspectionType);
  }

  public async Task<List<UserModel>> GetUsersForActionAsync(Guid investigationActionId) {
    return await userRestService.GetUsersForActionAsync(investigationActionId);
  }

  public async Task<List<ModalUserModel>> GetFilteredUsers(GetUsersRequestModel request) {
    return await userRestService.GetFilteredUsers(request);
  }

  public async Task<List<LocationModel>> GetLocationsForModal(Guid assignedLocationId) {
    return await locationRestService.GetLocationsForModal(assignedLocationId);
  }
}
