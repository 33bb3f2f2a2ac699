/*
 * Holds the state behind the help page, mainly two flags that decide which help sections are
 * shown. The page calls Init once during initialization, and Init runs SetPermissions to work out
 * both flags. The investigate flag comes from the user's claims alone. The assured flag also needs
 * the current settings to enable that feature. Every property setter goes through the base class
 * SetValue, and the page re-renders when the view model raises PropertyChanged.
 */
using System.Collections.Generic;
using Comet.Utility;
using Comet.Common.Permissions;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Model.Video;
using Comet.Common.Settings;
using Microsoft.Extensions.Options;

namespace Comet.Shared.Help
{
    public class HelpViewModel : ViewModelBase
    {
        private readonly IOptionsMonitor<CometSettings> cometSettings;
        private readonly ClaimsUtility claimsUtility;

        private bool isAssured;
        private List<VideoModel> assuredVideos;
        private bool investigateHelpVisible;
        private bool assuredHelpVisible;

        public HelpViewModel(IOptionsMonitor<CometSettings> cometSettings, ClaimsUtility claimsUtility)
        {
            this.cometSettings = cometSettings;
            this.claimsUtility = claimsUtility;

            AssuredVideos = new();
        }

        public bool IsAssured
        {
            get => isAssured;
            set => SetValue(ref isAssured, value);
        }

        public List<VideoModel> AssuredVideos
        {
            get => assuredVideos;
            set => SetValue(ref assuredVideos, value, true);
        }

        public bool InvestigateHelpVisible
        {
            get => investigateHelpVisible;
            set => SetValue(ref investigateHelpVisible, value);
        }

        public bool AssuredHelpVisible
        {
            get => assuredHelpVisible;
            set => SetValue(ref assuredHelpVisible, value);
        }

        public void Init()
        {
            SetPermissions();
        }

        public void SetPermissions()
        {
            // The required permissions are joined into one flag value with |, and the flag takes
            // whatever HasPermissions returns for that combination.
            InvestigateHelpVisible = claimsUtility.HasPermissions(InvestigatePermissions.Access
                                                                    | InvestigatePermissions.NarrativesView
                                                                    | InvestigatePermissions.WorkflowsView
                                                                    | InvestigatePermissions.RawData);
            // The settings switch is checked first and && short-circuits, so when Assured is off
            // the flag is false and no claims check is made. CurrentValue reads the settings at
            // call time, so calling SetPermissions again picks up changed settings.
            AssuredHelpVisible = cometSettings.CurrentValue.Assured && claimsUtility.HasPermissions(AssuredPermissions.Access
                                                                    | AssuredPermissions.WorkflowsView
                                                                    | AssuredPermissions.FieldsView
                                                                    | AssuredPermissions.Annotate
                                                                    | AssuredPermissions.Logs);
        }
    }
}
