/*
 * Carries the editable fields of an alert group, without the id, creation time and risk matrix
 * name that AlertGroupModel also holds.
 */
using System;
using System.Collections.Generic;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixSeverity;

namespace Comet.Model.AlertGroup
{
    public class AlertGroupUpdateModel
    {
        public string Name { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public Guid RiskMatrixId { get; set; }
        public List<RiskMatrixScoreModel> Scores { get; set; }
        public List<RiskMatrixSeverityModel> Severities { get; set; }
    }
}
