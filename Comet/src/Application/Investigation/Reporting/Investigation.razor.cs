using Comet.Common;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.Reporting
{
    [Route("/investigate/reporting")]
    [HasPermission(Permissions.InvestigatePermissions.Reports)]
    public partial class Investigation
    {
    }
}
