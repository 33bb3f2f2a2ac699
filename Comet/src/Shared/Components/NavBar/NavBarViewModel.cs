/*
 * Holds the state behind the navigation bar: which modules are switched on, where each one lives,
 * which module is current, and whether the newest release note still needs the user's attention.
 * The constructor reads settings once into flags and URLs. InitAsync must run first: it subscribes
 * to navigation, sets the current module, loads the user and release notes, and sets the badge
 * state. ShowSummaryReleaseNoteModalAsync depends on the user and ReleaseNoteModel fields that
 * InitAsync fills. Dispose removes the subscription that InitAsync added.
 */
using System.Globalization;
using Comet.Common.Constants;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Common.Settings;
using Comet.Model.CultureInfo;
using Comet.Model.Models.ReleaseNote;
using Comet.Model.User;
using Comet.Resources.NavBar;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Options;

namespace Comet.Shared.Components.NavBar
{
    public class NavBarViewModel : ViewModelBase
    {
        private readonly ClaimsUtility claimsUtility;
        private readonly NavigationManager navigationManager;
        private readonly IReleaseNotesUiService releaseNotesUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IUserUiService userUiService;
        private readonly INavigationUiService navigationUiService;

        /// <summary>
        /// Feature flags copied from settings in the constructor; later changes to the monitored
        /// options are not picked up because CurrentValue is read only once.
        /// </summary>
        private bool isIncidentManagementEnabled;
        private bool isInvestigateEnabled;
        private bool isAssuredEnabled;
        private bool isActionTrackerEnabled;
        private bool isExpertExtensionsEnabled;
        private bool isSafetySignalsEnabled;
        private bool isSupplyChainEnabled;
        private bool isLanguageSelectorEnabled;

        private bool isSandbox;

        /// <summary>
        /// Module links. The first four and administrationUrl are built from Host plus a path; the
        /// other three come straight from settings.
        /// </summary>
        private string incidentManagementUrl;
        private string investigateUrl;
        private string assuredUrl;
        private string actionTrackerUrl;
        private string expertExtensionsUrl;
        private string safetySignalsUrl;
        private string supplyChainUrl;
        private string administrationUrl;

        private string moduleImagePath;
        private string moduleName;

        /// <summary>
        /// Release note state filled by GetReleaseNotes; releaseNoteModel is the first element of
        /// the list, or null when the list is empty.
        /// </summary>
        private List<ReleaseNoteModel> releaseNotes;
        private ReleaseNoteModel releaseNoteModel;
        private string releaseNotification;

        /// <summary>
        /// Stays null when GetUserForReleaseNoteValidation returns null, in which case no release
        /// note work is done.
        /// </summary>
        private UserModel user;

        /// <summary>
        /// Badge state written only by SetReleaseNoteMenuStatus.
        /// </summary>
        private string iconStatus;
        private bool isViewed;
        /// <summary>
        /// Set true while ShowSummaryReleaseNoteModalAsync is running and set false when InitAsync
        /// or that method finishes.
        /// </summary>
        private bool isDisabled;

        private CultureInfoModel[] supportedCultures;

        public NavBarViewModel(IOptionsMonitor<CometSettings> cometSettings, ClaimsUtility claimsUtility,
            NavigationManager navigationManager, IReleaseNotesUiService releaseNotesUiService,
            ICometModalUiService cometModalUiService,
            IUserUiService userUiService, INavigationUiService navigationUiService)
        {
            this.claimsUtility = claimsUtility;
            this.navigationManager = navigationManager;
            this.releaseNotesUiService = releaseNotesUiService;
            this.cometModalUiService = cometModalUiService;
            this.userUiService = userUiService;
            this.navigationUiService = navigationUiService;

            IsIncidentManagementEnabled = cometSettings.CurrentValue.IncidentManagement;
            // Investigate is also shown when only IncidentManagement is on, so this flag is true
            // if either setting is true.
            IsInvestigateEnabled = cometSettings.CurrentValue.Investigate || cometSettings.CurrentValue.IncidentManagement;
            IsAssuredEnabled = cometSettings.CurrentValue.Assured;
            IsActionTrackerEnabled = cometSettings.CurrentValue.ActionTracker;
            IsExpertExtensionsEnabled = cometSettings.CurrentValue.ExpertExtensions;
            IsSafetySignalsEnabled = cometSettings.CurrentValue.SafetySignals;
            IsSupplyChainEnabled = cometSettings.CurrentValue.SupplyChain;
            IsLanguageSelectorEnabled = cometSettings.CurrentValue.LanguageSelector;
            // Plain concatenation adds no separator, so Host must already end with '/' for these
            // paths to be valid.
            IncidentManagementUrl = cometSettings.CurrentValue.Host + "incidentmanagement";
            InvestigateUrl = cometSettings.CurrentValue.Host + "investigate";
            AssuredUrl = cometSettings.CurrentValue.Host + "assured";
            ActionTrackerUrl = cometSettings.CurrentValue.Host + "actiontracker";
            // These three assign the backing fields directly and skip SetValue, unlike the lines
            // above them.
            expertExtensionsUrl = cometSettings.CurrentValue.ExpertExtensionsUrl;
            safetySignalsUrl = cometSettings.CurrentValue.SafetySignalsUrl;
            supplyChainUrl = cometSettings.CurrentValue.SupplyChainUrl;
            administrationUrl = cometSettings.CurrentValue.Host + "admin/settings";
            IsSandbox = cometSettings.CurrentValue.Sandbox;
            // Each culture value from CultureInfoConstant is wrapped in a CultureInfoModel for the
            // language selector.
            supportedCultures = CultureInfoConstant.GetCultureValues().Select(x => new CultureInfoModel(x)).ToArray();

        }

        public CultureInfoModel[] SupportedCultures
        {
            get
            {
                return supportedCultures;
            }
            set
            {
                SetValue(ref supportedCultures, value);
            }
        }

        /// <summary>
        /// Read-only and computed on each read. It falls back to "en-GB" when no default UI culture
        /// has been set for the process.
        /// </summary>
        public string UserCulture
        {
            get
            {
                return CultureInfo.DefaultThreadCurrentUICulture?.Name ?? "en-GB";
            }
        }

        /// <summary>
        /// Escapes the culture name before passing it on. A name like "en-GB" contains only
        /// unreserved characters and passes through unchanged, while reserved characters such as
        /// '/' become percent-encoded.
        /// </summary>
        public async Task SetUserCulture(string value)
        {
            await userUiService.SetUserCulture(Uri.EscapeDataString(value));
        }

        public bool IsIncidentManagementEnabled
        {
            get
            {
                return isIncidentManagementEnabled;
            }
            set
            {
                SetValue(ref isIncidentManagementEnabled, value);
            }
        }

        public bool IsInvestigateEnabled
        {
            get
            {
                return isInvestigateEnabled;
            }
            set
            {
                SetValue(ref isInvestigateEnabled, value);
            }
        }

        public bool IsAssuredEnabled
        {
            get
            {
                return isAssuredEnabled;
            }
            set
            {
                SetValue(ref isAssuredEnabled, value);
            }
        }

        public bool IsActionTrackerEnabled
        {
            get
            {
                return isActionTrackerEnabled;
            }
            set
            {
                SetValue(ref isActionTrackerEnabled, value);
            }
        }
        public bool IsExpertExtensionsEnabled
        {
            get
            {
                return isExpertExtensionsEnabled;
            }
            set
            {
                SetValue(ref isExpertExtensionsEnabled, value);
            }
        }
        public bool IsSafetySignalsEnabled
        {
            get
            {
                return isSafetySignalsEnabled;
            }
            set
            {
                SetValue(ref isSafetySignalsEnabled, value);
            }
        }

        public bool IsSupplyChainEnabled
        {
            get
            {
                return isSupplyChainEnabled;
            }
            set
            {
                SetValue(ref isSupplyChainEnabled, value);
            }
        }

        public bool IsLanguageSelectorEnabled
        {
            get
            {
                return isLanguageSelectorEnabled;
            }
            set
            {
                SetValue(ref isLanguageSelectorEnabled, value);
            }
        }

        /// <summary>
        /// Each permission property asks claimsUtility on every read rather than caching, so it
        /// reflects the claims at the time of rendering.
        /// </summary>
        public bool HasIncidentManagerPermission
        {
            get
            {
                return claimsUtility.HasPermissions(IncidentManagementPermissions.AllIncidentManagementPermissions);
            }
        }
        public bool HasInvestigatePermission
        {
            get
            {
                return claimsUtility.HasPermissions(InvestigatePermissions.AllInvestigatePermissions);
            }
        }
        public bool HasAssuredPermission
        {
            get
            {
                return claimsUtility.HasPermissions(AssuredPermissions.AllAssuredPermissions);
            }
        }
        public bool HasActionTrackerPermission
        {
            get
            {
                return claimsUtility.HasPermissions(ActionTrackerPermissions.AllActionTrackerPermissions);
            }
        }
        public bool HasExpertExtensionsPermission
        {
            get
            {
                return claimsUtility.HasPermissions(ExpertExtensionPermissions.AllExpertExtensionPermissions);
            }
        }
        public bool HasAdminPermission
        {
            get
            {
                return claimsUtility.HasPermissions(PermissionConstants.AdminPermissions);
            }
        }
        public bool IsSandbox
        {
            get
            {
                return isSandbox;
            }
            set
            {
                SetValue(ref isSandbox, value);
            }
        }

        public string IncidentManagementUrl
        {
            get
            {
                return incidentManagementUrl;
            }
            set
            {
                SetValue(ref incidentManagementUrl, value);
            }
        }

        public string InvestigateUrl
        {
            get
            {
                return investigateUrl;
            }
            set
            {
                SetValue(ref investigateUrl, value);
            }
        }

        public string AssuredUrl
        {
            get
            {
                return assuredUrl;
            }
            set
            {
                SetValue(ref assuredUrl, value);
            }
        }

        public string ActionTrackerUrl
        {
            get
            {
                return actionTrackerUrl;
            }
            set
            {
                SetValue(ref actionTrackerUrl, value);
            }
        }

        public string ExpertExtensionsUrl
        {
            get
            {
                return expertExtensionsUrl;
            }
            set
            {
                SetValue(ref expertExtensionsUrl, value);
            }
        }

        public string SafetySignalsUrl
        {
            get
            {
                return safetySignalsUrl;
            }
            set
            {
                SetValue(ref safetySignalsUrl, value);
            }
        }

        public string SupplyChainUrl
        {
            get
            {
                return supplyChainUrl;
            }
            set
            {
                SetValue(ref supplyChainUrl, value);
            }
        }

        public string AdministrationUrl
        {
            get
            {
                return administrationUrl;
            }
            set
            {
                SetValue(ref administrationUrl, value);
            }
        }

        public string ModuleImagePath
        {
            get
            {
                return moduleImagePath;
            }
            set
            {
                SetValue(ref moduleImagePath, value);
            }
        }

        public string ModuleName
        {
            get
            {
                return moduleName;
            }
            set
            {
                SetValue(ref moduleName, value);
            }
        }

        /// <summary>
        /// Never null once GetReleaseNotes has completed, because a null result is replaced with an
        /// empty list.
        /// </summary>
        public List<ReleaseNoteModel> ReleaseNotes
        {
            get
            {
                return releaseNotes;
            }
            set
            {
                SetValue(ref releaseNotes, value, true);
            }
        }

        public ReleaseNoteModel ReleaseNoteModel
        {
            get
            {
                return releaseNoteModel;
            }
            set
            {
                SetValue(ref releaseNoteModel, value, true);
            }
        }

        /// <summary>
        /// Holds either the version-specific prompt or the generic release-notification text,
        /// chosen in SetReleaseNoteMenuStatus.
        /// </summary>
        public string ReleaseNotification
        {
            get
            {
                return releaseNotification;
            }
            set
            {
                SetValue(ref releaseNotification, value);
            }
        }
        /// <summary>
        /// Holds "icon-badge" while an unseen release note exists and the empty string otherwise.
        /// </summary>
        public string IconStatus
        {
            get
            {
                return iconStatus;
            }
            set
            {
                SetValue(ref iconStatus, value);
            }
        }

        /// <summary>
        /// False while the first release note's version differs from the one stored on the user.
        /// </summary>
        public bool IsViewed
        {
            get
            {
                return isViewed;
            }
            set
            {
                SetValue(ref isViewed, value);
            }
        }

        public bool IsDisabled
        {
            get
            {
                return isDisabled;
            }
            set
            {
                SetValue(ref isDisabled, value);
            }
        }
        /// <summary>
        /// Removes the handler added in InitAsync; without this the NavigationManager would keep a
        /// reference to this instance and keep calling OnLocationChanged.
        /// </summary>
        public void Dispose()
        {
            navigationManager.LocationChanged -= OnLocationChanged;
        }

        public async Task InitAsync()
        {
            // The module is set from the current URI right away, because LocationChanged only
            // fires on later navigations.
            navigationManager.LocationChanged += OnLocationChanged;
            var locationChanged = navigationManager.Uri;
            SetCurrentModule(locationChanged);

            user = await userUiService.GetUserForReleaseNoteValidation();
            if (user != null)
            {
                await GetReleaseNotes();
                // Runs after GetReleaseNotes because it compares against ReleaseNoteModel, which
                // that call sets; if the list came back empty ReleaseNoteModel is null and no
                // badge is shown.
                SetReleaseNoteMenuStatus();
                // Flattens the user's locations into a list of ids. If UserLocations is null,
                // LocationIds becomes null rather than empty.
                user.LocationIds = user.UserLocations?.Select(ul => ul.LocationId).ToList();
            }
            // Runs whether or not a user was found.
            IsDisabled = false;
        }

        /// <summary>
        /// Called by NavigationManager for each navigation after InitAsync has subscribed;
        /// e.Location is the new absolute URI.
        /// </summary>
        public void OnLocationChanged(object sender, LocationChangedEventArgs e)
        {
            var locationChanged = e.Location;
            SetCurrentModule(locationChanged);
        }
        /// <summary>
        /// Picks the module from the first path segment of an absolute URI. Many Investigate
        /// sub-pages map to the Investigate module, and unmatched segments leave ModuleName and the
        /// service's module unchanged.
        /// </summary>
        public void SetCurrentModule(string url)
        {
            var currentModule = url.Split('/')[3];
            switch (currentModule)
            {
                case "incidentmanagement":
                    ModuleName = CometModuleEnum.Module.IncidentManagement.GetDescription();
                    navigationUiService.SetCurrentModule(CometModuleEnum.Module.IncidentManagement);
                    break;
                case "investigate":
                case "sid-grid":
                case "comet-factors":
                case "human-factors-analysis":
                case "review-and-action-lite":
                case "root-cause-analysis":
                case "action-tracker-lite":
                case "root-cause-review":
                case "review-and-action":
                case "actions":
                case "summary":
                case "investigation-action-tracker":
                case "discover-and-analyse":
                case "summary-lite":
                    ModuleName = CometModuleEnum.Module.Investigate.GetDescription();
                    navigationUiService.SetCurrentModule(CometModuleEnum.Module.Investigate);
                    break;
                case "assured":
                    ModuleName = CometModuleEnum.Module.Assured.GetDescription();
                    navigationUiService.SetCurrentModule(CometModuleEnum.Module.Assured);
                    break;
                case "actiontracker":
                    ModuleName = CometModuleEnum.Module.ActionTracker.GetDescription();
                    navigationUiService.SetCurrentModule(CometModuleEnum.Module.ActionTracker);
                    break;
                case "admin":
                    ModuleName = CometModuleEnum.Module.Admin.GetDescription();
                    navigationUiService.SetCurrentModule(CometModuleEnum.Module.Admin);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Requires InitAsync to have found a user and at least one release note; otherwise user or
        /// ReleaseNoteModel is null and the first dereference throws. It records the shown version
        /// on the user before opening the modal.
        /// </summary>
        public async Task ShowSummaryReleaseNoteModalAsync()
        {
            IsDisabled = true;
            // Storing the note's version on the user makes the comparison in
            // SetReleaseNoteMenuStatus equal afterwards, which clears the badge.
            user.Version = ReleaseNoteModel.Version;
            await userUiService.UpdateUser(user.UserId, user);
            // The user is reloaded after the update so that later comparisons and updates use the
            // stored copy.
            user = await userUiService.GetUserForReleaseNoteValidation();
            await cometModalUiService.ShowVersionReleaseNoteModal(ReleaseNoteModel);
            SetReleaseNoteMenuStatus();
            IsDisabled = false;
        }

        /// <summary>
        /// Loads all release notes and treats element 0 as the one users are checked against; which
        /// note comes first depends on the order the service returns.
        /// </summary>
        private async Task GetReleaseNotes()
        {
            ReleaseNotes = await releaseNotesUiService.GetAllReleaseNotesAsync();
            if (ReleaseNotes == null || !ReleaseNotes.Any())
            {
                ReleaseNotes = new List<ReleaseNoteModel>();
                ReleaseNoteModel = null;
            }
            else
            {
                ReleaseNoteModel = (ReleaseNotes[0]);
            }
        }

        /// <summary>
        /// Shows the badge when a release note exists and the user's stored version is empty or
        /// different. For example, a user version of "2.1" and a note version of "2.2" gives
        /// IsViewed false, "icon-badge" and the message formatted with "2.2". The comparison is
        /// plain string inequality, so any mismatch counts, including an older note. When
        /// ReleaseNoteModel is null, short-circuiting means user is never read and the else branch
        /// runs.
        /// </summary>
        private void SetReleaseNoteMenuStatus()
        {
            if (ReleaseNoteModel != null && (string.IsNullOrEmpty(user.Version) || user.Version != ReleaseNoteModel.Version))
            {
                IsViewed = false;
                IconStatus = "icon-badge";
                ReleaseNotification = string.Format(NavBarLocalization.ReleaseNoteVersion, ReleaseNoteModel.Version);
            }
            else
            {
                IconStatus = string.Empty;
                ReleaseNotification = NavBarLocalization.ReleaseNotification;
                IsViewed = true;
            }
        }
    }
}
