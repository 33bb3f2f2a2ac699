/*
 * Links an investigation barrier id to a target id for assignment.
 */
using System;

namespace Comet.Model.Models.Barrier
{
    public class BarrierAssignmentModel
    {
        public Guid InvestigationBarrierId { get; set; }

        public Guid TargetId { get; set; }
    }
}
