using Comet.Model.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.SelectedRootCause
{
    /// <summary>
    /// Selected root cause model
    /// </summary>
    public class SelectedRootCauseModel : IValidatableObject
    {
        /// <summary>
        /// Get or set selected root cause id
        /// </summary>
        public Guid SelectedRootCauseId { get; set; }

        /// <summary>
        /// Get or set investigation id
        /// </summary>
        public Guid InvestigationId { get; set; }

        /// <summary>
        /// Get or set root cause id
        /// </summary>
        public Guid RootCauseId { get; set; }

        /// <summary>
        /// Get or set created date time
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Adds no object-level rules; an empty result means the instance always passes this step.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
