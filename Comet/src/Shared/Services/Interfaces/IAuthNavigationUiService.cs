/*
 * Sends the user to login, optionally to return to the current page.
 */
namespace Comet.Shared.Services.Interfaces
{
	public interface IAuthNavigationUiService
	{
		void NavigateToLogin(bool returnToCurrentPage);
	}
}
