/*
 * Bundles a risk matrix with its impacts, likelihoods, severities, scores and categories plus a
 * creation time, so the whole set of matrix definitions travels together as one snapshot.
 */
using Comet.Model.RiskMatrixCategory;
using Comet.Model.RiskMatrixImpact;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixSeverity;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrix
{
    public class RiskMatrixCaseSnapshotModel
    {
        public RiskMatrixModel RiskMatrix { get; set; }
        public List<RiskMatrixImpactModel> RiskMatrixImpacts { get; set; }
        public List<RiskMatrixLikelihoodModel> RiskMatrixLikelihoods { get; set; }
        public List<RiskMatrixSeverityModel> RiskMatrixSeverities { get; set; }
        public List<RiskMatrixScoreModel> RiskMatrixScores { get; set; }
        public List<RiskMatrixCategoryModel> RiskMatrixCategories { get; set; }
        /// <summary>
        /// A DateTimeOffset, unlike the DateTime Created fields on the contained models, so the
        /// snapshot time keeps its offset.
        /// </summary>
        public DateTimeOffset Created { get; set; }
    }
}
