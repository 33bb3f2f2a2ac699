using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixScore
{
    /// <summary>
    /// Stored score linked to its risk matrix.
    /// </summary>
    public class RiskMatrixScoreModel : RiskMatrixScoreUpdateModel
    {
        /// <summary>
        /// Get or set Lens Risk Matrix Id
        /// </summary>
        public Guid RiskMatrixId { get; set; }

        public Guid RiskMatrixScoreId { get; set; }

        public DateTime Created { get; set; }
    }
}
