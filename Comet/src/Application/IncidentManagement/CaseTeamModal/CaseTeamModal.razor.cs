/*
 * Drives the case team modal, which lists a case's team and lets users be added or removed.
 * InitAsync stores the case id and read-only flag, loads the candidate users, subscribes to the
 * service's CaseTeam stream and then asks the service to load the team. Each list the stream
 * pushes replaces CaseUsers and recomputes FilteredUsers, which the dropdown search runs against.
 * Add and delete only call the service; the shown lists change only when CaseTeam emits. Dispose
 * ends the subscription.
 */
using System.Reactive.Disposables;
using Comet.Model.Models.CaseUser;
using Comet.Model.User;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Data;
using Comet.UiServices.Interface;
using Comet.Services.Interface;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;

namespace Comet.Application.IncidentManagement.CaseTeamModal;

public class CaseTeamModalViewModel : ViewModelBase, IDisposable
{
    #region Constructors

    public CaseTeamModalViewModel(ICaseUserUiService caseUserUiService, ILookupUiService lookupUiService, ClaimsUtility claimsUtility, ICometModalUiService cometModalUiService, ICaseStateUiService caseStateUiService, INavigationUiService navigationUiService)
    {
        this.caseUserUiService = caseUserUiService;
        this.lookupUiService = lookupUiService;
        this.claimsUtility = claimsUtility;
        this.cometModalUiService = cometModalUiService;
        this.caseStateUiService = caseStateUiService;
        navigationService = navigationUiService;
    }

    #endregion

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync(Guid caseId, bool readOnly)
    {
        this.caseId = caseId;
        ReadOnly = readOnly;
        // Candidates are loaded before subscribing because OnNextCaseUsers reads allUsers, and an
        // emission arriving while it is still null would throw in the Where.
        allUsers = await caseUserUiService.GetCaseUsers(caseId);
        // Subscribing before LoadCaseTeam means a list pushed as a result of that load is not
        // missed.
        subscriptionSink.Add(caseUserUiService.CaseTeam.Subscribe(OnNextCaseUsers));
        await caseUserUiService.LoadCaseTeam(caseId);
    }

    #region Fields

    /// <summary>
    /// Collects the stream subscription so Dispose can release it in one call.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    private readonly ICaseUserUiService caseUserUiService;

    private readonly ILookupUiService lookupUiService;
    private readonly ICometModalUiService cometModalUiService;

    private readonly ICaseStateUiService caseStateUiService;
    private readonly INavigationUiService navigationService;
    private readonly ClaimsUtility claimsUtility;

    private List<CaseUserModel> caseUsers = new();

    private List<UserModel> filteredUsers;

    private List<UserModel> allUsers;

    private bool readOnly;

    private Guid caseId;

    private Guid? userId;

    #endregion

    #region Properties

    public List<CaseUserModel> CaseUsers
    {
        get => caseUsers;
        set => SetValue(ref caseUsers, value);
    }

    public List<UserModel> FilteredUsers
    {
        get => filteredUsers;
        set => SetValue(ref filteredUsers, value);
    }

    public List<UserModel> AllUsers
    {
        get => allUsers;
        set => SetValue(ref allUsers, value, false);
    }

    public bool ReadOnly
    {
        get => readOnly;
        set => SetValue(ref readOnly, value, false);
    }

    public Guid? UserId
    {
        get => userId;
        set => SetValue(ref userId, value, false);
    }

    public SfDropDownList<Guid?, UserModel> UserDropdown { get; set; }

    /// <summary>
    /// Stays true until a user is picked, which keeps AddCaseTeamUser from reading UserId.Value
    /// while it is null.
    /// </summary>
    public bool AddButtonDisabled => !UserId.HasValue;

    #endregion

    #region Methods

    private void OnNextCaseUsers(List<CaseUserModel> list)
    {
        CaseUsers = list;
        // Users already on the team are excluded by UserId, e.g. candidates A, B, C with team [B]
        // give [A, C]; an empty team leaves every candidate.
        FilteredUsers = allUsers.Where(x => !list.Any(y => y.UserId == x.UserId)).ToList();
    }

    public async Task OnFilteringUsers(FilteringEventArgs args)
    {
        // Stops the dropdown's built-in filtering so the search runs only over FilteredUsers, as a
        // case-insensitive contains on Fullname; UserDropdown must already hold the component
        // reference.
        args.PreventDefaultAction = true;
        var query = new Query().Where(new WhereFilter { Field = "Fullname", Operator = "contains", value = args.Text, IgnoreCase = true });
        await UserDropdown.FilterAsync(FilteredUsers, query);
    }

    public async Task AddCaseTeamUser()
    {
        await caseUserUiService.AddCaseTeamUserAsync(caseId, UserId.Value);
    }

    public async Task CommandClickHandler(CommandClickEventArgs<CaseUserModel> args)
    {
        var data = args.RowData;
        // Only a command column of type None maps to deletion; any other type throws.
        if (args.CommandColumn.Type == CommandButtonType.None)
        {
            await DeleteCaseTeamUser(data.UserId);
        }
        else
        {
            throw new InvalidOperationException("Unexpected CommandButtonType provided");
        }
    }

    public async Task DeleteCaseTeamUser(Guid userId)
    {
        // Guid.Parse throws a FormatException if the UserId claim is not a valid Guid.
        if (userId == Guid.Parse(claimsUtility.UserId))
        {
            var answer = await cometModalUiService.ConfirmYesNoAsync("Remove yourself from case team?",
                "Are you sure you want to remove yourself from the case team? This will prevent you from being able to access the case.");
            if (answer)
            {
                var deleted = await caseUserUiService.DeleteCaseTeamUserAsync(caseId, userId);
                // Navigation happens only if the service reports the row was removed.
                if (deleted)
                {
                    navigationService.NavigateToIncidentManagementCase(caseId, true);
                }
            }
        }
        else
        {
            // Other members are removed without confirmation, and the result is not checked.
            await caseUserUiService.DeleteCaseTeamUserAsync(caseId, userId);
        }
    }
    #endregion
}
