using Comet.Application.Investigation.InvestigationBarriersModal;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Investigation.InvestigationBarriers
{
    [Layout(typeof(MainLayout))]
    public partial class InvestigationBarriers : ComponentBase
    {
    }
}
