using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Services
{
	/// <summary>
	/// Sends the user to the login page, without the pending-changes prompt.
	/// </summary>
	public class AuthNavigationUiService : IAuthNavigationUiService, IUiService
	{
		private readonly NavigationManager navigationManager;

		public AuthNavigationUiService(NavigationManager navigationManager)
		{
			this.navigationManager = navigationManager;
		}

		/// <summary>
		/// With returnToCurrentPage the current page goes along as the returnUrl query value, which
		/// the login page reads to come back after sign-in.
		/// </summary>
		public void NavigateToLogin(bool returnToCurrentPage)
		{
			if (returnToCurrentPage)
			{
				var returnUrl = navigationManager.ToBaseRelativePath(navigationManager.Uri);
				navigationManager.NavigateTo($"login?returnUrl={Uri.EscapeDataString(returnUrl)}");
			}
			else
			{
				navigationManager.NavigateTo("login");
			}
		}
	}
}
