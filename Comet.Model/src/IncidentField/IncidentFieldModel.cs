/*
 * Defines a custom incident field with an optional escalation group, a type code, an order, a
 * required flag and an optional answer.
 */
using Comet.Common.Constants;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentField;

public class IncidentFieldModel
{
    public Guid IncidentFieldId { get; set; }
    public Guid? EscalationGroupId { get; set; }
    [Required]
    public string Field { get; set; }
    [Required]
    [StringLength(4)]
    public string FieldType { get; set; }
    /// <summary>
    /// Virtual, so a subclass can replace how the four-character FieldType code becomes a
    /// description.
    /// </summary>
    public virtual string FieldTypeDescription { get { return IncidentFieldTypeConstant.GetDescription(FieldType); } }
    public bool Required { get; set; }
    [Required]
    public int Order { get; set; }
    public DateTime Created { get; set; }
    public string? Answer { get; set; }
}
