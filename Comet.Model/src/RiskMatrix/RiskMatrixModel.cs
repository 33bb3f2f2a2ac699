/*
 * Represents a risk matrix as a list of score locations, each placing a score at a severity and
 * likelihood pair, and can build a copy with its own location list.
 */
using Comet.Model.RiskMatrixScoreLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Comet.Model.RiskMatrixScore;

namespace Comet.Model.RiskMatrix
{
    public class RiskMatrixModel
    {
        public Guid RiskMatrixId { get; set; }

        public DateTime Created { get; set; }

        public List<RiskMatrixScoreLocationModel> RiskMatrixScoreLocations { get; set; }

        /// <summary>
        /// Creates new location objects holding only Created and the three ids, so the
        /// RiskMatrixScore navigation is left null in the copy; a null RiskMatrixScoreLocations
        /// makes Select throw.
        /// </summary>
        public RiskMatrixModel Copy()
        {
            return new RiskMatrixModel
            {
                RiskMatrixId = RiskMatrixId,
                Created = Created,
                RiskMatrixScoreLocations = RiskMatrixScoreLocations.Select(l => new RiskMatrixScoreLocationModel
                {
                    Created = l.Created,
                    RiskMatrixLikelihoodId = l.RiskMatrixLikelihoodId,
                    RiskMatrixScoreId = l.RiskMatrixScoreId,
                    RiskMatrixSeverityId = l.RiskMatrixSeverityId,
                }).ToList()
            };
        }
    }
}
