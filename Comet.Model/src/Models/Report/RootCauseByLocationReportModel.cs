/*
 * One report row: an investigation's Guid, incident date and location name, with its root causes
 * as strings.
 */
using System;
using System.Collections.Generic;

namespace Comet.Model.Models.Report
{
    public class RootCauseByLocationReportModel
    {
        public Guid InvestigationId { get; set; }
        public DateTime IncidentDate { get; set; }
        public string LocationName { get; set; }
        public List<string> RootCauses { get; set; }
    }
}
