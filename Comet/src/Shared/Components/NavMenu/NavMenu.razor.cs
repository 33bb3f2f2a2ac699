/*
 * Builds the state behind a navigation sidebar: which modules are switched on, which ones the
 * current user may see, which module is active, and which sidebar sections are expanded. The
 * constructor reads the module switches from settings once. Init must then be called to subscribe
 * to the current-module stream, to work out the integration flag and to load the version number.
 * After that, the toggle methods flip the open flags, and the Get…CssClass methods turn those
 * flags into chevron or version-number CSS classes for the view to render.
 */
using Comet.Common.Enums;
using Comet.Services.Interface;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;
using Comet.Common.Settings;
using Comet.Common.Permissions;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using Microsoft.JSInterop;
using System.Reactive.Disposables;

namespace Comet.Shared.Components.NavMenu;

public class NavMenuViewModel : ViewModelBase
{
    /// <summary>
    /// Used only by Logout to end the session.
    /// </summary>
    private readonly IAuthenticationService authService;

    private readonly IOptionsMonitor<CometSettings> cometSettings;

    private readonly INavigationUiService navigationUiService;

    /// <summary>
    /// Each Has…Permission property below asks this utility again on every read, so permission
    /// results are never cached in this view model.
    /// </summary>
    private readonly ClaimsUtility claimsUtility;

    /// <summary>
    /// Stored at construction and not read anywhere else in this class.
    /// </summary>
    private readonly IJSRuntime jSRuntime;

    private bool isIncidentManagementEnabled;
    private bool isInvestigateEnabled;
    private bool isAssuredEnabled;
    private bool actionTrackerEnabled;
    private bool isReliabilityEnabled;
    private bool isIntegrationEnabled;
    private bool isGranularPermissionsEnabled;

    private bool currentModuleIsIncidentManagement;
    private bool currentModuleIsInvestigate;
    private bool currentModuleIsAssured;
    private bool currentModuleIsActionTracker;
    private bool currentModuleIsAdministration;

    private bool isAssuredOpen;
    private bool sidebarOpen;
    private bool isAdminOpen;
    private bool isAdminInvestigateOpen;
    private bool isAdminGeneralOpen;
    private bool isAdminAssuredOpen;
    private bool isIncidentManagementOpen;
    private bool isSmallMedia;
    private string toggleClass;
    private string versionNumber;
    private string logoCssClass;
    private string iconCssClass;

    /// <summary>
    /// Holds the current-module subscription made in Init.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    public NavMenuViewModel(
        IAuthenticationService authService,
        IOptionsMonitor<CometSettings> cometSettings,
        INavigationUiService navigationUiService,
        IJSRuntime jSRuntime,
        ClaimsUtility claimsUtility)
    {
        this.authService = authService;
        this.cometSettings = cometSettings;
        this.navigationUiService = navigationUiService;
        this.jSRuntime = jSRuntime;
        this.claimsUtility = claimsUtility;
        // The settings are read once through CurrentValue, so these flags keep their startup
        // values even if the monitored settings change later.
        this.IsIncidentManagementEnabled = cometSettings.CurrentValue.IncidentManagement;
        // Investigate counts as enabled when either switch is on; for example, Investigate false
        // with IncidentManagement true gives true.
        this.IsInvestigateEnabled = cometSettings.CurrentValue.Investigate || cometSettings.CurrentValue.IncidentManagement;
        this.IsAssuredEnabled = cometSettings.CurrentValue.Assured;
        this.IsActionTrackerEnabled = cometSettings.CurrentValue.ActionTracker;
        this.IsReliabilityEnabled = cometSettings.CurrentValue.Reliability;
        this.IsGranularPermissionsEnabled = cometSettings.CurrentValue.GranularPermissions;
    }

    public bool HasIncidentManagementPermission => claimsUtility.HasPermissions(IncidentManagementPermissions.IncidentManagementPermissionAll);

    public bool HasInvestigateModulePermission => claimsUtility.HasPermissions(InvestigatePermissions.InvestigatePermissionAll);
    public bool HasAssuredModulePermission => claimsUtility.HasPermissions(AssuredPermissions.AssuredPermissionAll);

    public bool HasAssuredStatisticsPermission => claimsUtility.HasPermissions(AssuredPermissions.ViewAssuranceStatistics);

    public bool HasActionTrackerModulePermission => claimsUtility.HasPermissions(ActionTrackerPermissions.ActionTrackerPermissionAll);

    public bool HasInvestigateReportingPermission => claimsUtility.HasPermissions(InvestigatePermissions.ViewReports);
    public bool HasIncidentManagementReportingPermission => claimsUtility.HasPermissions(IncidentManagementPermissions.ViewReports);

    public bool HasUserManagementPermission => claimsUtility.HasPermissions(PermissionConstants.UserAdminPermissions);
    public bool HasAdministrationPermission => claimsUtility.HasPermissions(PermissionConstants.AdminPermissions);

    public bool HasAdministrationAssuredPermission => claimsUtility.HasPermissions(AssuredPermissions.ViewAdministration);
    public bool HasAdministrationInvestigatePermission => claimsUtility.HasPermissions(InvestigatePermissions.ViewAdministration);
    public bool HasAdministrationIncidentManagementPermission => claimsUtility.HasPermissions(IncidentManagementPermissions.ViewAdministration);

    public bool IsIncidentManagementEnabled
    {
        get => isIncidentManagementEnabled;
        set => SetValue(ref isIncidentManagementEnabled, value);
    }
    public bool IsInvestigateEnabled
    {
        get => isInvestigateEnabled;
        set => SetValue(ref isInvestigateEnabled, value);
    }
    public bool IsAssuredEnabled
    {
        get => isAssuredEnabled;
        set => SetValue(ref isAssuredEnabled, value);
    }
    public bool IsActionTrackerEnabled
    {
        get => actionTrackerEnabled;
        set => SetValue(ref actionTrackerEnabled, value);
    }
    public bool IsReliabilityEnabled
    {
        get => isReliabilityEnabled;
        set => SetValue(ref isReliabilityEnabled, value);
    }
    public bool IsIntegrationEnabled
    {
        get => isIntegrationEnabled;
        set => SetValue(ref isIntegrationEnabled, value);
    }

    public bool IsGranularPermissionsEnabled
    {
        get => isGranularPermissionsEnabled;
        set => SetValue(ref isGranularPermissionsEnabled, value);
    }

    public bool CurrentModuleIsIncidentManagement
    {
        get => currentModuleIsIncidentManagement;
        set => SetValue(ref currentModuleIsIncidentManagement, value);
    }

    public bool CurrentModuleIsInvestigate
    {
        get => currentModuleIsInvestigate;
        set => SetValue(ref currentModuleIsInvestigate, value);
    }

    public bool CurrentModuleIsAssured
    {
        get => currentModuleIsAssured;
        set => SetValue(ref currentModuleIsAssured, value);
    }

    public bool CurrentModuleIsActionTracker
    {
        get => currentModuleIsActionTracker;
        set => SetValue(ref currentModuleIsActionTracker, value);
    }

    public bool CurrentModuleIsAdministration
    {
        get => currentModuleIsAdministration;
        set => SetValue(ref currentModuleIsAdministration, value);
    }

    public bool SidebarOpen
    {
        get => sidebarOpen;
        set => SetValue(ref sidebarOpen, value);
    }

    public bool IsAdminOpen
    {
        get => isAdminOpen;
        set => SetValue(ref isAdminOpen, value);
    }

    public bool IsAdminInvestigateOpen
    {
        get => isAdminInvestigateOpen;
        set => SetValue(ref isAdminInvestigateOpen, value);
    }

    public bool IsIncidentManagementOpen
    {
        get => isIncidentManagementOpen;
        set => SetValue(ref isIncidentManagementOpen, value);
    }

    public bool IsAdminGeneralOpen
    {
        get => isAdminGeneralOpen;
        set => SetValue(ref isAdminGeneralOpen, value);
    }

    public bool IsAdminAssuredOpen
    {
        get => isAdminAssuredOpen;
        set => SetValue(ref isAdminAssuredOpen, value);
    }

    public bool IsAssuredOpen
    {
        get => isAssuredOpen;
        set => SetValue(ref isAssuredOpen, value);
    }

    public bool IsSmallMedia
    {
        get => isSmallMedia;
        set => SetValue(ref isSmallMedia, value);
    }

    public string ToggleClass
    {
        get => toggleClass;
        set => SetValue(ref toggleClass, value);
    }

    public string VersionNumber
    {
        get => versionNumber;
        set => SetValue(ref versionNumber, value);
    }

    public string LogoCssClass
    {
        get => logoCssClass;
        set => SetValue(ref logoCssClass, value);
    }

    public string IconCssClass
    {
        get => iconCssClass;
        set => SetValue(ref iconCssClass, value);
    }

    public void Init()
    {
        // Until this subscription exists, every CurrentModuleIs… flag stays false. Calling Init a
        // second time would add a second subscription.
        subscriptionSink.Add(navigationUiService.CurrentModule.Subscribe(OnNextCurrentModule));

        // Both parts must hold: the Integration setting and the Investigate administration
        // permission. Setting on without the permission gives false. This is worked out here
        // rather than in the constructor, so it stays false until Init runs.
        IsIntegrationEnabled = cometSettings.CurrentValue.Integration && claimsUtility.HasPermissions(InvestigatePermissions.ViewAdministration);
        VersionNumber = VersionUtility.GetVersion();
    }

    public async Task Logout()
    {
        await authService.Logout();
    }

    #region Sidebar Navigation

    /// <summary>
    /// Closing the sidebar also collapses its expanded categories, so they are not shown open when
    /// it is reopened.
    /// </summary>
    public void ToggleSidebar() 
    {
        SidebarOpen = !SidebarOpen;

        if (!SidebarOpen)
        {
            CloseAllExpandedCategories();
        }
    }

    /// <summary>
    /// C# cannot pass a property by ref, so the caller must hand in a variable or field. Flipping
    /// it here changes that storage directly and does not go through any of this class's property
    /// setters. Expanding any category also opens a closed sidebar.
    /// </summary>
    public void ExpandCategory(ref bool expandCheck)
    {
        expandCheck = !expandCheck;

        if (!SidebarOpen)
        {
            OpenSidebar();
        }
    }

    void OpenSidebar() => SidebarOpen = true;

    /// <summary>
    /// Resets only these four flags. IsAdminAssuredOpen and IsIncidentManagementOpen keep their
    /// values when the sidebar closes.
    /// </summary>
    private void CloseAllExpandedCategories()
    {
        IsAdminOpen = false;
        IsAdminInvestigateOpen = false;
        IsAdminGeneralOpen = false;
        IsAssuredOpen = false;
    }
    #endregion

    #region Toggle CSS Class Methods
    /// <summary>
    /// Unlike the admin subsection toggles, this toggle also opens the sidebar every time it runs,
    /// whether the section is being expanded or collapsed.
    /// </summary>
    public void ToggleAssured()
    {
        IsAssuredOpen = !IsAssuredOpen;
        OpenSidebar();
    }

    /// <summary>
    /// Each Get…CssClass helper maps its open flag to a chevron: true gives "fa-chevron-up", false
    /// gives "fa-chevron-down".
    /// </summary>
    public string GetAssuredCssClass()
    {
        return IsAssuredOpen ? "fa-chevron-up" : "fa-chevron-down";
    }

    public void ToggleAdmin()
    {
        IsAdminOpen = !IsAdminOpen;
        OpenSidebar();
    }

    public string GetAdminCssClass()
    {
        return IsAdminOpen ? "fa-chevron-up" : "fa-chevron-down";
    }

    /// <summary>
    /// The admin subsection toggles leave the sidebar state unchanged.
    /// </summary>
    public void ToggleAdminGeneral()
    {
        IsAdminGeneralOpen = !IsAdminGeneralOpen;
    }

    public string GetAdminGeneralCssClass()
    {
        return IsAdminGeneralOpen ? "fa-chevron-up" : "fa-chevron-down";
    }

    public void ToggleAdminAssured()
    {
        // Reads the backing field, which holds the same value the IsAdminAssuredOpen getter
        // returns.
        IsAdminAssuredOpen = !isAdminAssuredOpen;
    }

    public string GetAdminAssuredCssClass()
    {
        return IsAdminAssuredOpen ? "fa-chevron-up" : "fa-chevron-down";
    }

    public void ToggleAdminInvestigate()
    {
        IsAdminInvestigateOpen = !IsAdminInvestigateOpen;
    }

    public string GetAdminInvestigateCssClass()
    {
        return IsAdminInvestigateOpen ? "fa-chevron-up" : "fa-chevron-down";
    }

    public string GetVersionNumberCssClass()
    {
        // The open sidebar gives the full-size class, and the collapsed sidebar gives
        // "version-number-small".
        return SidebarOpen == true ? "version-number" : "version-number-small";
    }

    public void ToggleIncidentManagement()
    {
        IsIncidentManagementOpen = !IsIncidentManagementOpen;
    }
    public string GetIncidentManagementCssClass()
    {
        return IsIncidentManagementOpen ? "fa-chevron-up" : "fa-chevron-down";
    }
    #endregion

    /// <summary>
    /// The flags are cleared before the new module's flag is set, so at most one is true.
    /// Integration, Reliability, User and any other value leave every flag cleared.
    /// </summary>
    private void OnNextCurrentModule(CometModuleEnum.Module module) 
    {
        // The module stream's callback is OnNextCurrentModule.
        CurrentModuleIsIncidentManagement = false;
        CurrentModuleIsInvestigate = false;
        CurrentModuleIsAssured = false;
        CurrentModuleIsActionTracker = false;
        CurrentModuleIsAdministration = false;

        switch (module)
        {
            case CometModuleEnum.Module.IncidentManagement:
                CurrentModuleIsIncidentManagement = true;
                break;
            case CometModuleEnum.Module.Investigate:
                CurrentModuleIsInvestigate = true;
                break;
            case CometModuleEnum.Module.Assured:
                CurrentModuleIsAssured = true;
                break;
            case CometModuleEnum.Module.ActionTracker:
                CurrentModuleIsActionTracker = true;
                break;
            case CometModuleEnum.Module.Administration:
                CurrentModuleIsAdministration = true;
                break;
            case CometModuleEnum.Module.Integration:
            case CometModuleEnum.Module.Reliability:
            case CometModuleEnum.Module.User:
            default:
                break;
        }
    }
}
