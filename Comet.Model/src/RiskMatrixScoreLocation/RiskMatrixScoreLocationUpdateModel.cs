/*
 * Places one score at a severity and likelihood pair in an update request; [Required] never
 * rejects a Guid, so Guid.Empty passes validation.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixScoreLocation
{
    public class RiskMatrixScoreLocationUpdateModel
    {
        [Required]
        public Guid RiskMatrixSeverityId { get; set; }

        [Required]
        public Guid RiskMatrixLikelihoodId { get; set; }

        [Required]
        public Guid RiskMatrixScoreId { get; set; }
    }
}
