/*
 * Decides whether the module named by the current URL is licensed. The four module flags are read
 * from settings once, in the constructor. LicenceCheck then maps the first path segment of the
 * navigation URI to one of those flags and stores the module's display name in ModuleString.
 */
using Comet.Shared.Abstractions;
using Comet.Common.Settings;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;

namespace Comet.Shared.LicensedRouteView
{
    public class LicensedRouteViewViewModel : ViewModelBase
    {
        private readonly NavigationManager navigationManager;
        /// <summary>
        /// These flags keep the values CurrentValue had at construction, so later settings changes
        /// are not seen by this instance.
        /// </summary>
        private readonly bool isIncidentManagementEnabled;
        private readonly bool isInvestigateEnabled;
        private readonly bool isAssuredEnabled;
        private readonly bool isActionTrackerEnabled;

        private string moduleString;
        
        public LicensedRouteViewViewModel(NavigationManager navigationManager, IOptionsMonitor<CometSettings> cometSettings)
        {
            this.navigationManager = navigationManager;
            this.isIncidentManagementEnabled = cometSettings.CurrentValue.IncidentManagement;
            this.isInvestigateEnabled = cometSettings.CurrentValue.Investigate;
            this.isAssuredEnabled = cometSettings.CurrentValue.Assured;
            this.isActionTrackerEnabled = cometSettings.CurrentValue.ActionTracker;
        }

        public string ModuleString
        {
            get => moduleString;
            set => SetValue(ref moduleString, value);
        }

        public bool LicenceCheck()
        {
            var relativeUrl = navigationManager.Uri.Split('/');
            var module = relativeUrl[3];

            // Segments are matched exactly and are case-sensitive, so any text that matches no
            // case falls to default and is allowed.
            switch (module)
            {
                case "incidentmanagement":
                    ModuleString = "Incident Management";
                    return isIncidentManagementEnabled;

                // All of these Investigate sub-page segments are governed by the single
                // Investigate licence flag.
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
                    ModuleString = "Investigate";
                    return isInvestigateEnabled;

                case "assured":
                    ModuleString = "Assured";
                    return isAssuredEnabled;

                case "actiontracker":
                    ModuleString = "Action Tracker";
                    return isActionTrackerEnabled;

                // Admin and unmatched segments leave ModuleString as it was set by an earlier
                // check.
                case "admin":
                    return true;

                default:
                    return true;
            }
        }
    }
}
