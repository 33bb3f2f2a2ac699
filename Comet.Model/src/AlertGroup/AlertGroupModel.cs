/*
 * Describes an alert group: its name, subject and message, and the risk matrix it uses together
 * with that matrix's scores and severities. The lists are not initialised here, so they stay null
 * until set.
 */
using System;
using System.Collections.Generic;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixSeverity;

namespace Comet.Model.AlertGroup
{
    public class AlertGroupModel
    {
        public Guid AlertGroupId { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public DateTime Created { get; set; }
        public Guid RiskMatrixId { get; set; }
        public string RiskMatrixName { get; set; }
        public List<RiskMatrixScoreModel> Scores { get; set; }
        public List<RiskMatrixSeverityModel> Severities { get; set; }
    }
}
