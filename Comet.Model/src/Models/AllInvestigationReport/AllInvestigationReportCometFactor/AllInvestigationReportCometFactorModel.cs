/*
 * Report entry for a comet factor, numbered within its investigation and carrying the root causes
 * found for it. The stage and sub-stage codes are turned into text on read, and
 * FailureIdentificationDesc joins the two.
 */
using System;
using System.Collections.Generic;
using Comet.Common.Constants;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportRootCause;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportCometFactor;

public class AllInvestigationReportCometFactorModel
{
    public Guid InvestigationCometFactorId { get; set; }
    public Guid InvestigationId { get; set; }
    public int Number { get; set; }
    
    public string FailureStageIdentificationDesc
    {
        get
        {
            // A null or empty code gives N/A without calling the lookup.
            if (string.IsNullOrEmpty(this.FailureStageIdentification)) return "N/A";
            return FailureStageConstant.GetDescription(this.FailureStageIdentification);
        }
    }

    public string FailureSubStageIdentificationDesc
    {
        get
        {
            if (string.IsNullOrEmpty(this.FailureSubStageIdentification)) return "N/A";
            return FailureSubStageConstant.GetDescription(this.FailureSubStageIdentification);
        }
    }

    /// <summary>
    /// For example, with no sub-stage set this gives the stage text followed by " - N/A".
    /// </summary>
    public string FailureIdentificationDesc => $"{this.FailureStageIdentificationDesc} - {this.FailureSubStageIdentificationDesc}";

    public string DecisionLogic { get; set; }
    public string FailureStageIdentification { get; set; }
    public string FailureSubStageIdentification { get; set; }
    public string FailureStageDecisionLogic { get; set; }
    public List<AllInvestigationReportRootCauseModel> InvestigationRootCauses { get; set; }
}
