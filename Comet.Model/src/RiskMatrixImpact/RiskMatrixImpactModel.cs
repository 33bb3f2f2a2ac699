/*
 * Records the impact text for one category and severity pair, keeping each id next to an optional
 * related object and a name string, plus a sort order and creation time.
 */
using Comet.Model.RiskMatrixCategory;
using Comet.Model.RiskMatrixSeverity;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixImpact
{
    public class RiskMatrixImpactModel
    {
        [Key]
        public Guid RiskMatrixImpactId { get; set; }

        [Required]
        public Guid RiskMatrixCategoryId { get; set; }
        public RiskMatrixCategoryModel RiskMatrixCategory { get; set; }
        public string RiskMatrixCategoryName { get; set; }

        [Required]
        public Guid RiskMatrixSeverityId { get; set; }
        public RiskMatrixSeverityModel RiskMatrixSeverity { get; set; }
        public string RiskMatrixSeverityName { get; set; }

        [Required]
        [MaxLength(255)]
        public string Impact { get; set; }

        /// <summary>
        /// Sets the position among impacts; [Required] cannot reject an int, so an unset value is
        /// simply 0.
        /// </summary>
        [Required]
        public int Order { get; set; }

        public DateTime Created { get; set; }
    }
}
