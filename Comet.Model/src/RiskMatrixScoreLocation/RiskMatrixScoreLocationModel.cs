using Comet.Model.RiskMatrixScore;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixScoreLocation
{
    /// <summary>
    /// One cell of the risk matrix, tying a severity and a likelihood to the score shown at their
    /// intersection.
    /// </summary>
    public class RiskMatrixScoreLocationModel : IEquatable<RiskMatrixScoreLocationModel>
    {
        /// <summary>
        /// Get or set Lens Risk Matrix Severity Id
        /// </summary>
        [Required]
        public Guid RiskMatrixSeverityId { get; set; }

        /// <summary>
        /// Get or set Lens Risk Matrix Likelihood Id
        /// </summary>
        [Required]
        public Guid RiskMatrixLikelihoodId { get; set; }

        /// <summary>
        /// Get or set Lens Risk Matrix Risk Category Id
        /// </summary>
        [Required]
        public Guid RiskMatrixScoreId { get; set; }

        public RiskMatrixScoreModel RiskMatrixScore { get; set; }

        public DateTime Created { get; set; }

        /// <summary>
        /// Equality covers only the three ids, so two cells with different Created values or a
        /// different loaded RiskMatrixScore still count as equal. Passing null throws because obj
        /// is dereferenced.
        /// </summary>
        public bool Equals(RiskMatrixScoreLocationModel obj)
        {
            return
                 RiskMatrixSeverityId == obj.RiskMatrixSeverityId &&
                 RiskMatrixLikelihoodId == obj.RiskMatrixLikelihoodId &&
                 RiskMatrixScoreId == obj.RiskMatrixScoreId;

        }
    }
}
