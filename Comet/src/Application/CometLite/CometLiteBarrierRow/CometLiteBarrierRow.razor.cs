/*
 * Component parameters for one barrier row of a CometLite investigation: the barrier model, its
 * investigation id and the IsEdit flag.
 */
using Comet.Model.InvestigationBarrier;
using Microsoft.AspNetCore.Components;
using System;

namespace Comet.Application.CometLite.CometLiteBarrierRow
{
    [Layout(typeof(Comet.Shared.MainLayout))]
    public partial class CometLiteBarrierRow : ComponentBase
    {

        [Parameter]
        public InvestigationBarrierModel Barrier { get; set; }
        [Parameter]
        public Guid InvestigationId { get; set; }

        [Parameter]
        public bool IsEdit { get; set; }


       
    }
}
