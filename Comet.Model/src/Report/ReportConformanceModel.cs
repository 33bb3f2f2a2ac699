/*
 * One slice of the compliance chart, built from a conformance flag and a count.
 */
namespace Comet.Model.Report;

public class ReportConformanceModel
{
    public ReportConformanceModel(bool conformance, int count)
    {
        this.Conformance = conformance;
        this.Count = count;
    }

    public bool Conformance { get; set; }

    /// <summary>
    /// True means non-compliant. Category and Colour both switch on this flag, so the label and its
    /// fixed colour stay paired.
    /// </summary>
    public string Category => this.Conformance ? "Non-Compliant" : "Compliant";

    public string? Description { get; set; }
    public int Count { get; set; }
    public string? Colour => this.Conformance ? "#D43939" : "#4DAE80";

    public string CountString => this.Count.ToString();
}
