/*
 * Input for changing an automation setting; it mirrors the read model but has no identifier or
 * creation time, so neither can be set through it.
 */
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixSeverity;
using System;
using System.Collections.Generic;

namespace Comet.Model.AutomationSetting
{
    public class AutomationSettingUpdateModel
    {
        public string Name { get; set; }
        public string Format { get; set; }
        public Guid RiskMatrixId { get; set; }
        public string RiskMatrixName { get; set; }
        public List<RiskMatrixScoreModel> Scores { get; set; }
        public List<RiskMatrixSeverityModel> Severities { get; set; }
    }
}
