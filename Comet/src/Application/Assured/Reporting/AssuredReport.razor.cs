using Comet.Application.Assured;
using Comet.Application.Assured.Reporting;
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Application.PowerBi;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.Reporting
{
	/// <summary>
	/// Represents the Assured Report components with specific routing and access level.
	/// </summary>
	[Route("/assured/reporting")]
	[HasPermission(AssuredPermissions.ShowAssuredReportingPage)]
	[Layout(typeof(Shared.MainLayout))]
	public partial class AssuredReport : ComponentBase
	{
	}
}
