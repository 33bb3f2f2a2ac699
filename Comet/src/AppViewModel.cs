/*
 * Sets up the signed-in user's session once the app starts: InitAsync reads the authentication
 * state and, for an authenticated user, applies that user's stored culture before possibly
 * redirecting. The culture is pushed to the browser through JS interop and set as the process
 * default. Redirection to the default module happens only when the browser sits exactly on the
 * configured host address.
 */
using Comet.Common.Settings;
using Comet.Model.User;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;

namespace Comet
{
    public class AppViewModel : ViewModelBase
    {
        private readonly Services.Interface.IUserUiService userUiService;
        private readonly NavigationManager navigationManager;
        private readonly AuthenticationStateProvider authenticationStateProvider;
        private readonly IJSRuntime jsRuntime;
        /// <summary>
        /// Read through CurrentValue at each check, so a reloaded Host setting is used without
        /// rebuilding the view model.
        /// </summary>
        private readonly IOptionsMonitor<CometSettings> cometSettings;
        private readonly INavigationUiService navigationUiService;

        public AppViewModel(Services.Interface.IUserUiService userUiService,
            INavigationUiService navigationUiService,
            NavigationManager navigationManager,
            AuthenticationStateProvider authenticationStateProvider,
            IJSRuntime jsRuntime,
            IOptionsMonitor<CometSettings> cometSettings)
        {
            this.userUiService = userUiService;
            this.navigationManager = navigationManager;
            this.authenticationStateProvider = authenticationStateProvider;
            this.jsRuntime = jsRuntime;
            this.cometSettings = cometSettings;
            this.navigationUiService = navigationUiService;
        }

        public async Task InitAsync()
        {
            var authState = await authenticationStateProvider.GetAuthenticationStateAsync();
            // Read before the authentication check; it is null when no such claim exists, which
            // InitializeCulture treats as nothing to do.
            string userId = authState.User.Claims.FirstOrDefault(c => c.Type == "unique_name")?.Value;
            if (authState.User.Identity.IsAuthenticated)
            {
                await InitializeCulture(userId);
                NavigateToDefaultPage();
            }
        }

        private async Task InitializeCulture(string userId)
        {
            if (!string.IsNullOrEmpty(userId))
            {
                // The claim must hold a GUID, since Guid.Parse throws on any other text.
                UserModel userModel = await userUiService.GetByIdAsync(Guid.Parse(userId));
                // A missing user or empty culture leaves every culture setting as it was.
                if (!string.IsNullOrEmpty(userModel?.Culture))
                {
                    await jsRuntime.InvokeVoidAsync("blazorCulture.set", userModel.Culture);
                    // Default thread cultures apply to threads that have not set their own
                    // culture.
                    System.Globalization.CultureInfo.DefaultThreadCurrentUICulture =
                        new System.Globalization.CultureInfo(userModel.Culture);
                    System.Globalization.CultureInfo.DefaultThreadCurrentCulture =
                        new System.Globalization.CultureInfo(userModel.Culture);
                }
            }
        }

        private void NavigateToDefaultPage()
        {
            string defaultRoute = cometSettings.CurrentValue.Host;
            // The comparison is exact, so a URI differing from Host only by a trailing slash or a
            // query does not redirect.
            if (navigationManager.Uri == defaultRoute)
            {
                navigationUiService.NavigateToDefaultModule();
            }
        }
    }
}
