/*
 * Adds id, order, timestamps and a deleted flag to the severity fields, exposes Order as a numeric
 * abbreviation, and offers a shallow copy.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixSeverity
{
    public class RiskMatrixSeverityModel : RiskMatrixSeverityUpdateModel
    {
        public Guid RiskMatrixSeverityId { get; set; }

        [Required]
        public int Order { get; set; }

        public DateTime Created { get; set; }
        public bool IsDeleted { get; set; }

        public int Abbreviation
        {
            get { return Order;  }
        }

        /// <summary>
        /// MemberwiseClone copies every field, so property changes on the clone leave the original
        /// untouched.
        /// </summary>
        public RiskMatrixSeverityModel Clone()
        {
            return (RiskMatrixSeverityModel)MemberwiseClone();
        }
    }
}
