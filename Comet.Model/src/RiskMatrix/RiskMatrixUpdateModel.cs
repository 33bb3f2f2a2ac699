/*
 * Carries a matrix id and the severity, likelihood and score id triples sent to update a matrix's
 * score placements.
 */
using Comet.Model.RiskMatrixScoreLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrix
{
    public class RiskMatrixUpdateModel
    {
        public Guid RiskMatrixId { get; set; }

        public List<RiskMatrixScoreLocationUpdateModel> RiskMatrixScoreLocations { get; set; }
    }
}
