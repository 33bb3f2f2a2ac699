/*
 * Read shape of an automation setting: its key, name, format and creation time, plus the risk
 * matrix it uses, that matrix's name, and its score and severity lists.
 */
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixSeverity;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AutomationSetting
{
    public class AutomationSettingModel
    {
        [Key]
        public Guid AutomationSettingId { get; set; }
        public string Name { get; set; }
        public string Format { get; set; }
        public DateTime Created { get; set; }
        public Guid RiskMatrixId { get; set; }
        public string RiskMatrixName { get; set; }
        public List<RiskMatrixScoreModel> Scores { get; set; }
        public List<RiskMatrixSeverityModel> Severities { get; set; }
    }
}
