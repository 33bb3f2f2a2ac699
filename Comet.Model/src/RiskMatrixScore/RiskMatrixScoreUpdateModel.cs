using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixScore
{
    /// <summary>
    /// Editable fields of a risk score band.
    /// </summary>
    public class RiskMatrixScoreUpdateModel
    {
        /// <summary>
        /// Get or set risk matrix score name
        /// </summary>
        [Required]
        [StringLength(255)]
        public string Name { get; set; }

        /// <summary>
        /// Get or set risk matrix score colour
        /// </summary>
        [Required]
        public string Colour { get; set; }

        /// <summary>
        /// Get or set risk matrix score min required action
        /// </summary>
        [Required]
        public string MinimumRequiredAction { get; set; }

        /// <summary>
        /// Get or set risk matrix score guide text
        /// </summary>
        public string GuidanceText { get; set; }
    }
}
