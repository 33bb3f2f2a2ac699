/*
 * Supplies Blazor's authentication state from a JWT kept in browser local storage under
 * "access_token". Each state request reads the token, sets it as the bearer header on the shared
 * HttpClient, turns its claims into a principal and pushes that principal into ClaimsUtility.
 * MarkUserAsAuthenticated and MarkUserAsLoggedOut make the same ClaimsUtility update and then
 * notify subscribers of the new state.
 */
using Blazored.LocalStorage;
using Comet.Utility;
using Microsoft.AspNetCore.Components.Authorization;
using System.Net.Http.Headers;
using System.Security.Claims;

namespace Comet.Security
{
	public class ApiAuthenticationStateProvider : AuthenticationStateProvider
	{
		private readonly HttpClient httpClient;
		private readonly ILocalStorageService localStorage;
		private readonly ClaimsUtility claimsUtility;
		private readonly TokenParser tokenParser;

		#region Constructor

		public ApiAuthenticationStateProvider(HttpClient httpClient, ILocalStorageService localStorage, ClaimsUtility claimsUtility, TokenParser tokenUtility)
		{
			this.httpClient = httpClient;
			this.localStorage = localStorage;
			this.claimsUtility = claimsUtility;
			this.tokenParser = tokenUtility;
		}

		#endregion

		#region Public Methods


		public override async Task<AuthenticationState> GetAuthenticationStateAsync()
		{
			var savedToken = await this.localStorage.GetItemAsync<string>("access_token");

			// A null, empty or whitespace-only token gives an identity with no authentication
			// type, which counts as anonymous; the header and ClaimsUtility are left untouched.
			if (string.IsNullOrWhiteSpace(savedToken))
			{
				return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));
			}

			this.httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", savedToken);

			// The "jwt" authentication type is what makes the identity report IsAuthenticated as
			// true.
			var state = new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(this.tokenParser.ParseClaimsFromJwt(savedToken), "jwt")));

			this.claimsUtility.SetClaims(state.User);

			return state;
		}


		public void MarkUserAsAuthenticated(string token)
		{
			var state = new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(this.tokenParser.ParseClaimsFromJwt(token), "jwt")));

			this.claimsUtility.SetClaims(state.User);

			NotifyAuthenticationStateChanged(Task.FromResult(state));
		}


		public void MarkUserAsLoggedOut()
		{
			var anonymousUser = new ClaimsPrincipal(new ClaimsIdentity());

			var state = Task.FromResult(new AuthenticationState(anonymousUser));

			this.claimsUtility.SetClaims(null);

			NotifyAuthenticationStateChanged(state);
		}

		#endregion

	}
}
