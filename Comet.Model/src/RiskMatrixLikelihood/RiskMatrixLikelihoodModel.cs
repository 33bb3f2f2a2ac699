using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixLikelihood
{
    public class RiskMatrixLikelihoodModel : RiskMatrixLikelihoodUpdateModel
    {
        /// <summary>
        /// Get or set Lens Risk Matrix Likelihood Id
        /// </summary>
        public Guid RiskMatrixLikelihoodId { get; set; }

        /// <summary>
        /// Get or set Lens Risk Matrix Likelihood Order
        /// </summary>
        [Required]
        public int Order { get; set; }

        public DateTime Created { get; set; }

        // Calculated Values
        public string Abbreviation
        {
            // Maps Order onto an uppercase letter by offsetting from the character before 'A', so
            // Order 1 gives "A", 2 gives "B" and 5 gives "E"; Order 0 or above 26 falls outside A
            // to Z.
            get { return ((char)(64 + Order)).ToString(); }
        }
    }

}
