/*
 * Report entry for one event in an investigation's sequence, with its order, factor flags, nested
 * event data and latent factors. Date and time are stored apart and joined into one display string
 * on read, and IncidentField gives a fixed label only for incident events.
 */
using System;
using System.Collections.Generic;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportEventData;
using Comet.Model.Models.AllInvestigationReport.AllInvestigationReportEventLatentFactor;

namespace Comet.Model.Models.AllInvestigationReport.AllInvestigationReportEvent;

public class AllInvestigationReportEventModel
{
    public Guid InvestigationEventId { get; set; }
    public int Order { get; set; }
    public string DateTimeString
    {
        get
        {
            // Starts empty, so with neither part set the result is empty, and with only a time it
            // begins with a space.
            string dateTime = string.Empty;
            if (this.Date != null && this.Date.HasValue)
            {
                dateTime = this.Date.Value.ToString("dd-MMM-yyyy");
            }
            if (this.Time != null && this.Time.HasValue)
            {
                // The hh\-mm TimeSpan format writes hours and minutes with a literal hyphen, so
                // 14:05 becomes 14-05; whole days in the TimeSpan are not shown.
                dateTime += (" " + this.Time.Value.ToString(@"hh\-mm"));
            }

            return dateTime;
        }
    }
    public string Description { get; set; }
    public bool IsIncident { get; set; }

    public string IncidentField => !this.IsIncident ? string.Empty : "INCIDENT";

    public bool? IsCometFactor { get; set; }
    public bool? IsHumanFactor { get; set; }
    public bool? IsLatentFactor { get; set; }
    public List<AllInvestigationReportEventDataModel> InvestigationEventDatas { get; set; }
    public List<AllInvestigationReportEventLatentFactorModel> InvestigationEventLatentFactors { get; set; }
    public DateTime? Date { get; set; }
    public TimeSpan? Time { get; set; }
}
