/*
 * Report form of one investigation: header fields plus lists of comet factors, events, barriers,
 * changes, hazards, targets and users, each built from the report sub-models in sibling
 * namespaces. Display text is computed on every read rather than stored: DisplayId from the key,
 * StatusDescription and TypeDescription from their codes through constant lookups.
 */
using System;
using System.Collections.Generic;
using Comet.Common.Constants;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportCometFactor;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportEvent;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReport;

public class AllInvestigationReportModel
{
    public string CategoryName { get; set; }
    public DateTime? CompletionDate { get; set; }
    public DateTime? TargetDate { get; set; }
    public DateTime Created { get; set; }
    /// <summary>
    /// Takes the first seven characters of the Guid's default hyphenated text, all hex digits since
    /// the first hyphen is at index 8, and upper-cases them; for example 3f2a9c1b-... gives
    /// 3F2A9C1.
    /// </summary>
    public string DisplayId => (this.InvestigationId.ToString()).Substring(0, 7).ToUpper();
    public string Format { get; set; }
    public string? ImportId { get; set; }
    public DateTime IncidentDate { get; set; }
    public DateTime InvestigationDate { get; set; }
    public Guid InvestigationId { get; set; }
    public string CaseNumber { get; set; }
    public string LocationName { get; set; }
    public bool Locked { get; set; }
    public DateTime Modified { get; set; }
    public string Name { get; set; }
    public bool Private { get; set; }
    public string Status { get; set; }

    /// <summary>
    /// Resolved through StatusConstant on each read, so changing Status changes this text too.
    /// </summary>
    public string StatusDescription => StatusConstant.GetDescription(this.Status);
    public string Summary { get; set; }
    public string Type { get; set; }
    public string TypeDescription => IncidentTypeConstant.GetDescription(this.Type);

    public List<AllInvestigationReportCometFactorModel> InvestigationCometFactors { get; set; }
    public List<AllInvestigationReportEventModel> InvestigationEvents { get; set; }
    /// <summary>
    /// These four types are named relative to the enclosing
    /// Comet.Model.Models.AllInvestigationReport namespace instead of being imported.
    /// </summary>
    public List<AllInvestigationReportBarrier.AllInvestigationReportBarrierModel> InvestigationBarriers { get; set; }
    public List<AllInvestigationReportChange.AllInvestigationReportChangeModel> InvestigationChanges { get; set; }
    public List<AllInvestigationReportHazard.AllInvestigationReportHazardModel> InvestigationHazards { get; set; }
    public List<AllInvestigationReportTarget.AllInvestigationReportTargetModel> InvestigationTargets { get; set; }
    public List<AllInvestigationReportInvestigationUser.AllInvestigationReportInvestigationUserModel> InvestigationUsers { get; set; }
}
