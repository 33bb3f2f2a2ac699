/*
 * Logs a user in and out against the API: a successful login sets the app culture, replaces local
 * storage with the new tokens, marks the user authenticated and navigates onward; logout clears
 * storage and auth state and returns to the login page.
 */
using Comet.Common.Enums;
using Comet.Common.Helpers;
using Comet.Model.Auth;
using Comet.Security;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Microsoft.AspNetCore.Components.Authorization;
using Blazored.LocalStorage;
using System.Globalization;

namespace Comet.Services;

public class AuthenticationService(IRestService restService, AuthenticationStateProvider authenticationStateProvider, ILocalStorageService localStorage, INavigationUiService navigationUiService, IAuthNavigationUiService authNavigationUiService) : IAuthenticationService, ITransientService
{
	private readonly IRestService restService = restService;
	private readonly AuthenticationStateProvider authenticationStateProvider = authenticationStateProvider;
	private readonly ILocalStorageService localStorage = localStorage;
	private readonly INavigationUiService navigationUiService = navigationUiService;
	private readonly IAuthNavigationUiService authNavigationUiService = authNavigationUiService;

	public async Task<TokenModel?> Login(AuthModel loginModel, string? returnUrl)
	{
		// A failed login still returns what came back, null or a token without an access token,
		// and skips every step below.
		var token = await restService.PostAsync<TokenModel?>("auth/token", loginModel);

		if (token?.AccessToken is not null)
		{
			//Set Culture
			var culture = !string.IsNullOrEmpty(token.Culture) ? token.Culture : "en-GB";
			CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(culture);
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(culture);

			//Set the local storage
			await localStorage.ClearAsync();
			await localStorage.SetItemAsStringAsync("access_token", token.AccessToken);
			await localStorage.SetItemAsStringAsync("refresh_token", token.RefreshToken);
			await localStorage.SetItemAsStringAsync("BlazorCulture", culture);
			((ApiAuthenticationStateProvider)authenticationStateProvider).MarkUserAsAuthenticated(token.AccessToken);
			// A return URL takes priority; without one the user lands on the default module.
			if (returnUrl is not null)
			{
				navigationUiService.NavigateToPage(returnUrl, true);
			}
			else navigationUiService.NavigateToDefaultModule();

		}
		return token;
	}

	/// <summary>
	/// Clears storage before resetting the auth state and the rest service's token, then navigates
	/// to login; like Login, the cast assumes the registered provider is an
	/// ApiAuthenticationStateProvider.
	/// </summary>
	public async Task Logout()
	{
		await localStorage.ClearAsync();
		((ApiAuthenticationStateProvider)authenticationStateProvider).MarkUserAsLoggedOut();
		restService.RemoveToken();
		authNavigationUiService.NavigateToLogin(false);
	}

	public async Task<AuthSettingsModel?> GetSettings()
	{
		return await restService.GetAsync<AuthSettingsModel?>("auth/settings");
	}
}
