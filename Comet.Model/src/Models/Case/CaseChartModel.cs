/*
 * Aggregated case count for one chart point. The constructor takes status and count first and
 * leaves case type, incident type and colour null unless they are passed.
 */
namespace Comet.Model.Models.Case;

public class CaseChartModel
{
    public CaseChartModel(string status, int count, string caseType = null, string incidentType = null,
        string colour = null)
    {
        Status = status;
        CaseType = caseType;
        IncidentType = incidentType;
        Colour = colour;
        Count = count;
    }

    public string Status { get; set; }
    public string CaseType { get; set; }
    public string IncidentType { get; set; }
    public string Colour { get; set; }
    public int Count { get; set; }
}
