/*
 * A question inside an extension category. It has flags marking which kinds of item it relates to,
 * its order, display texts for the category and stage, and answer fields: a checked flag, an
 * answer identifier, notes and a considered flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ExtensionCategoryQuestion
{
    public class ExtensionCategoryQuestionModel : IValidatableObject
    {
        public Guid ExtensionCategoryQuestionId { get; set; }

        public Guid ExtensionCategoryId { get; set; }

        public string Question { get; set; }

        /// <summary>
        /// IsBarrier, IsChange, IsHumanFactor, IsEvent and IsData are independent flags, and
        /// nothing here rejects any combination, including none.
        /// </summary>
        public bool IsBarrier { get; set; }

        public bool IsChange { get; set; }

        public bool IsHumanFactor { get; set; }
        public bool IsEvent { get; set; }
        public bool IsData { get; set; }

        public int Order { get; set; }

        public bool IsChecked { get; set; }

        public Guid? AnswerId { get; set; }

        public string AnswerNotes { get; set; }

        public string ExtensionCategoryName { get; set; }
        /// <summary>
        /// Joins the category name and the question, for example "Equipment: Was it inspected?"; a
        /// null category name gives text that starts with ": ".
        /// </summary>
        public string AnswerAndCategory { get { return $"{ExtensionCategoryName}: {Question}"; } }

        public string ExtensionCategoryStage { get; set; }

        public string ExtensionCategoryStageDesc { get; set; }

        public bool Considered { get; set; }

        /// <summary>
        /// Returns no errors, so nothing on this model is validated.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
