/*
 * Pairs a field's id, label, order and required flag with its answer text, which may be null.
 */
namespace Comet.Model.IncidentFieldAnswer;

public class IncidentFieldAnswerModel
{
    public Guid IncidentFieldId { get; set; }
    public string Field { get; set; }
    public bool Required { get; set; }
    public int Order { get; set; }
    public string? Answer { get; set; }
}
