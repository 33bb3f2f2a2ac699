/*
 * An extension category for listing: its identifiers, name, a stage code of at most three
 * characters, its display order and the questions under it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Comet.Model.ExtensionCategoryQuestion;

namespace Comet.Model.ExtensionCategory
{
    public class ExtensionCategoryListModel : IValidatableObject
    {
        public Guid ExtensionCategoryId { get; set; }
        public Guid ExtensionId { get; set; }
        public string Name { get; set; }

        [StringLength(3)]
        public string Stage { get; set; }

        public int Order { get; set; }

        public List<ExtensionCategoryQuestionModel> ExtensionCategoryQuestions { get; set; }

        /// <summary>
        /// Returns no errors, so the StringLength check on Stage is the only rule that can fail.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
