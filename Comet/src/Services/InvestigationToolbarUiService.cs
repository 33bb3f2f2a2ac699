using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.AuditLog;
using Comet.Model.Investigation;
using Comet.Model.InvestigationComment;
using Comet.Model.InvestigationUser;
using Comet.Model.InvestigationUserRole;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services;


/// <summary>
/// Each subject replays only its latest value, so a component that subscribes after a load still
/// receives the current list without triggering another request.
/// </summary>
public class InvestigationToolbarUiService : IInvestigationToolbarUiService, IUiService {
  private readonly IInvestigationRestService investigationRestService;

  private readonly IInvestigationUiService investigationUiService;

  private readonly IInvestigationUserRestService investigationUserRestService;

  /// <summary>
  /// Fed only by LoadInvestigationUsers, which the add, update and delete methods call again after
  /// their server write so subscribers see the refreshed membership.
  /// </summary>
  private readonly ReplaySubject<List<InvestigationUserModel>> investigationUsersSubject = new(1);

  private readonly IInvestigationUserRoleRestService investigationUserRoleService;
  private readonly ReplaySubject<List<InvestigationUserRoleModel>> investigationUserRoleSubject = new(1);

  private readonly IUserRestService userRestService;
  private readonly ReplaySubject<IEnumerable<UserModel>> userSubject = new(1);

  private readonly ReplaySubject<List<AuditLogModel>> auditLogSubject = new(1);

  private readonly ReplaySubject<List<InvestigationCommentModel>> investigationCommentsSubject = new(1);

  /// <summary>
  /// Both sidebar subjects get false in the constructor, so they always hold a value before any
  /// toggle reads them.
  /// </summary>
  private readonly ReplaySubject<bool> eeSidebarOpenSubject = new(1);

  private readonly ReplaySubject<bool> findingSidebarOpenSubject = new(1);

  public InvestigationToolbarUiService(
    IInvestigationUiService investigationUiService,
    IInvestigationUserRestService investigationUserRestService,
    IInvestigationUserRoleRestService investigationUserRoleService,
    IUserRestService userRestService,
    IInvestigationRestService investigationRestService) {
    this.investigationRestService = investigationRestService;
    this.investigationUiService = investigationUiService;
    this.investigationUserRestService = investigationUserRestService;
    this.investigationUserRoleService = investigationUserRoleService;
    this.userRestService = userRestService;

    //default values
    InstantiateSidebarBools();
  }

  public IObservable<List<InvestigationUserModel>> InvestigationUsers => investigationUsersSubject.AsObservable();

  public IObservable<List<InvestigationUserRoleModel>> InvestigationUserRoles =>
    investigationUserRoleSubject.AsObservable();

  public IObservable<IEnumerable<UserModel>> Users => userSubject.AsObservable();

  public IObservable<List<AuditLogModel>> AuditLog => auditLogSubject.AsObservable();

  public IObservable<List<InvestigationCommentModel>> InvestigationComments => investigationCommentsSubject.AsObservable();

  public IObservable<bool> EeSidebarOpen => eeSidebarOpenSubject.AsObservable();

  public IObservable<bool> FindingSidebarOpen => findingSidebarOpenSubject.AsObservable();

  /// <summary>
  ///   Loads all users
  /// </summary>
  public async Task LoadAllUsers() {
    var users = await userRestService.GetAllAsync();
    userSubject.OnNext(users);
  }

  /// <summary>
  ///   Loads InvestigationUsers for a specified investigationId
  /// </summary>
  /// <param name="investigationId">The investigation to load users for</param>
  public async Task LoadInvestigationUsers(Guid investigationId) {
    var users = await investigationUserRestService.GetByInvestigationIdAsync(investigationId);
    investigationUsersSubject.OnNext(users);
  }

  /// <summary>
  ///   Loads all investigation user roles
  /// </summary>
  public async Task LoadInvestigationUserRoles() {
    var roles = await investigationUserRoleService.GetAllAsync();
    investigationUserRoleSubject.OnNext(roles);
  }

  /// <summary>
  ///   Updates a specific InvestigationUser's role.
  /// </summary>
  /// <param name="investigationUser">The InvestigationUser to update</param>
  public async Task<InvestigationUserModel> UpdateInvestigationUserRole(InvestigationUserModel investigationUser) {
    var investigationRole =
      await investigationUserRestService.PutAsync(investigationUser.InvestigationUserId, investigationUser);
    // Reloading after the PUT republishes the whole member list; the returned model is the
    // server's response to the PUT, not an entry from the reloaded list.
    await LoadInvestigationUsers(investigationUser.InvestigationId);
    return investigationRole;
  }

  /// <summary>
  ///   Adds an InvestigationUser
  /// </summary>
  /// <param name="investigationUser">The InvestigationUser to add to the investigation</param>
  public async Task AddInvestigationUserAsync(InvestigationUserCreateModel investigationUser) {
    await investigationUserRestService.PostAsync(investigationUser);
    // Re-reads the members so subscribers to InvestigationUsers see the new member; the POST
    // result is not used.
    await LoadInvestigationUsers(investigationUser.InvestigationId);
  }

  /// <summary>
  ///   Deletes an InvestigationUser
  /// </summary>
  /// <param name="investigationUserId">The Id of the InvestigationUser to delete</param>
  /// <param name="investigationId">The InvestigationId of the InvestigationUser</param>
  public async Task DeleteInvestigationUserAsync(Guid investigationUserId, Guid investigationId) {
    await investigationUserRestService.DeleteAsync(investigationUserId);
    // The investigation id is passed separately because only the member id is sent to the delete
    // call, yet the reload needs the investigation.
    await LoadInvestigationUsers(investigationId);
  }

  /// <summary>
  ///   Overwrites investigation members
  /// </summary>
  public async Task OverwriteInvestigationMembersAsync(List<InvestigationUserModel> investigationUsers, Guid investigationId) {
    // Unlike add, update and delete, this does not reload InvestigationUsers, so subscribers keep
    // the previous list until LoadInvestigationUsers is called again.
    await investigationUserRestService.OverwriteInvestigationMembersAsync(investigationUsers, investigationId);
  }

  /// <summary>
  ///   Deletes an investigation by id
  /// </summary>
  public async Task<InvestigationModel> DeleteInvestigationAsync(Guid investigationId) {
    return await investigationUiService.DeleteInvestigationAsync(investigationId);
  }

  /// <summary>
  ///   Restores an investigation by id
  /// </summary>
  public async Task<InvestigationModel> RestoreInvestigationAsync(Guid investigationId) {
    return await investigationUiService.RestoreInvestigationAsync(investigationId);
  }

  /// <summary>
  ///   Loads the investigation audit log for a specified investigationId
  /// </summary>
  /// <param name="investigationId">The investigation to load audit logs for</param>
  public async Task LoadAuditLog(Guid investigationId) {
    var logs = await investigationRestService.GetAuditLogByInvestigationId(investigationId);
    auditLogSubject.OnNext(logs);
  }

  /// <summary>
  ///   Toggle sidebar open or close
  /// </summary>
  public void ToggleEeSidebar() {
    // Latest() blocks until the subject has a value; this returns at once only because the
    // constructor already pushed false, so removing that seed would make the toggle wait here.
    var shouldEeSidebarOpen = EeSidebarOpen.Latest().First();
    // Publishing the negation flips the state: closed (false) becomes open (true) and back.
    eeSidebarOpenSubject.OnNext(!shouldEeSidebarOpen);
  }

  /// <summary>
  ///   Toggle sidebar open or close
  /// </summary>
  public void ToggleFindingSidebar() {
    // Relies on the same constructor seed as ToggleEeSidebar to avoid blocking on the first read.
    var shouldFindingSidebarOpen = FindingSidebarOpen.Latest().First();
    findingSidebarOpenSubject.OnNext(!shouldFindingSidebarOpen);
  }

  private void InstantiateSidebarBools() {
    //default to close on load
    eeSidebarOpenSubject.OnNext(false);
    findingSidebarOpenSubject.OnNext(false);
  }
}
