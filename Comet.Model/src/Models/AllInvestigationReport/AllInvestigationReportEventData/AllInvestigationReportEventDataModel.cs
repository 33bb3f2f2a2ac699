/*
 * Report entry for one item of data under an event, ordered within it, with its own latent factors
 * and an optional comet factor.
 */
using System;
using System.Collections.Generic;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportCometFactor;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportEventDataLatentFactor;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportEventData;

public class AllInvestigationReportEventDataModel
{
    public Guid InvestigationEventDataId { get; set; }
    public int Order { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Nullable, so a data item need not point at any comet factor; when one is linked,
    /// InvestigationCometFactor holds its report form.
    /// </summary>
    public Guid? InvestigationCometFactorId { get; set; }
    public AllInvestigationReportCometFactorModel InvestigationCometFactor { get; set; }
    public List<AllInvestigationReportEventDataLatentFactorModel> InvestigationEventDataLatentFactors { get; set; }
}
