using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixLikelihood
{
    /// <summary>
    /// Editable likelihood fields.
    /// </summary>
    public class RiskMatrixLikelihoodUpdateModel
    {
        /// <summary>
        /// Get or set Lens Risk Matrix Likelihood Name
        /// </summary>
        [Required]
        [StringLength(255)]
        public string Name { get; set; }

        /// <summary>
        /// Get or set Lens Risk Matrix Likelihood Description
        /// </summary>
        [Required]
        public string Description { get; set; }
    }
}
