/*
 * Supplies the access denied page's title and message and sends the user on to a dashboard, both
 * driven by what PageDataTransfer holds when the page opens.
 */
using Comet.Services;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;

namespace Comet.Application.ViewModels
{
    /// <summary>
    /// Text of the access denied page: the reason a service left in PageDataTransfer, else the
    /// plain permission message.
    /// </summary>
    public class AccessDeniedViewModel : ViewModelBase
    {
        private readonly PageDataTransfer pageDataTransfer;
        private readonly INavigationUiService navigationUiService;

        public AccessDeniedViewModel(PageDataTransfer pageDataTransfer, INavigationUiService navigationUiService)
        {
            this.pageDataTransfer = pageDataTransfer;
            this.navigationUiService = navigationUiService;
        }

        public string Title => "Access Denied";

        /// <summary>
        /// Only a null Description falls back to the standard message.
        /// </summary>
        public string Description => pageDataTransfer.Description ?? "You do not have permission to view this page.";

        public void NavigateToDashboard()
        {
            // The IsIncidentManagement flag in the shared PageDataTransfer decides between the
            // Incident Management dashboard and the default module.
            if (pageDataTransfer.IsIncidentManagement)
            {
                navigationUiService.NavigateToIncidentManagementDashboard();
            }
            else
            {
                navigationUiService.NavigateToDefaultModule();
            }
        }
    }
}
