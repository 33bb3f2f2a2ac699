/*
 * A stored answer to an extension category question within an extension investigation, holding
 * notes and a considered flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionCategoryQuestionAnswer
{
    public class ExtensionCategoryQuestionAnswerModel : IValidatableObject
    {
        public Guid ExtensionCategoryQuestionAnswerId { get; set; }

        public Guid ExtensionCategoryQuestionId { get; set; }

        public Guid ExtensionInvestigationId { get; set; }

        public string Notes { get; set; }

        public bool Considered { get; set; }

        /// <summary>
        /// Returns an empty list, and no attributes are present, so the object always validates.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
