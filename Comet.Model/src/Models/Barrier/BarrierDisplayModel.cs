/*
 * Barrier row for display. Its status code defaults to "PEN", and BarrierStatusConstant turns the
 * current code into readable text each time StatusDescription is read.
 */
using System;
using Comet.Common.Constants;

namespace Comet.Model.Models.Barrier
{
    public class BarrierDisplayModel
    {
        public Guid BarrierId { get; set; }
        public string Name { get; set; }
        public string Reference { get; set; }
        public DateTime Created { get; set; }
        public string Status { get; set; } = "PEN";
        public string StatusDescription { get
        {
            return BarrierStatusConstant.GetDescription(Status);
        } }
        public bool Assigned { get; set; }
    }
}
