/*
 * Links a performance factor to an investigation comet factor and flags whether the link is major.
 */
using System;

namespace Comet.Model.CometFactorPerformanceFactor
{
    public class CometFactorPerformanceFactorCreateModel
    {
        public Guid InvestigationCometFactorId { get; set; }
        public Guid PerformanceFactorId { get; set; }
        public bool IsMajor { get; set; }
    }
}
