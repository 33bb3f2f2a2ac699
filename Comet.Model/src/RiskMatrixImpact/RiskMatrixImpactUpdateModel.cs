/*
 * Takes the category and severity ids and impact text for an edit; both ids carry
 * RequiresNonEmptyGuid, with Display names Category and Severity for messages.
 */
using Comet.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixImpact
{
    public class RiskMatrixImpactUpdateModel
    {
        [RequiresNonEmptyGuid]
        [Display(Name = "Category")]
        public Guid RiskMatrixCategoryId { get; set; }


        [RequiresNonEmptyGuid]
        [Display(Name = "Severity")]
        public Guid RiskMatrixSeverityId { get; set; }

        [Required]
        [MaxLength(255)]
        public string Impact { get; set; }
    }
}
