/*
 * A stored link between an investigation comet factor and a performance factor, with the joined
 * factor details and a major flag.
 */
using Comet.Model.PerformanceFactor;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.CometFactorPerformanceFactor
{
    public class CometFactorPerformanceFactorModel
    {
        [Key]
        public Guid CometFactorPerformanceFactorId { get; set; }

        public Guid InvestigationCometFactorId { get; set; }

        public Guid PerformanceFactorId { get; set; }

        public PerformanceFactorModel PerformanceFactor { get; set; }

        /// <summary>
        /// Gives "Code: Description" from the attached PerformanceFactor, or an empty string when
        /// PerformanceFactor is null, so views can bind to it safely before the factor is joined.
        /// </summary>
        public string PerformanceFactorString
        {
            get
            {
                if (PerformanceFactor == null)
                {
                    return string.Empty;
                }
                return PerformanceFactor.Code + ": " + PerformanceFactor.PerformanceFactorDescription;
            }
        }

        public bool IsMajor { get; set; }
    }
}
