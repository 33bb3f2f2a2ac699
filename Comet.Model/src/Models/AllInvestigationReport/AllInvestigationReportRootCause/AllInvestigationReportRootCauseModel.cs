/*
 * Report entry for a root cause under a comet factor, with its details and follow-up actions; its
 * code and description are read from the optional RootMap.
 */
using System;
using System.Collections.Generic;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportAction;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportRootMap;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportRootCause;

public class AllInvestigationReportRootCauseModel
{
    public Guid InvestigationRootCauseId { get; set; }
    public Guid InvestigationCometFactorId { get; set; }
    /// <summary>
    /// Both this and Description are null when RootMap is null, through the null-conditional
    /// access.
    /// </summary>
    public string RootCause => this.RootMap?.Code;
    public string Description => this.RootMap?.RootCause;
    public string Details { get; set; }
    public List<AllInvestigationReportActionModel> InvestigationActions { get; set; }
    public Guid? RootMapId { get; set; }
    public AllInvestigationReportRootMapModel? RootMap { get; set; }
}
