/*
 * Describes an audit type by its id and required name, with an Assigned flag.
 */
namespace Comet.Model.AuditType;

using System.ComponentModel.DataAnnotations;

public class AuditTypeModel
{
    public Guid AuditTypeId { get; set; }

    [Required]
    public string Name { get; set; }

    public bool Assigned { get; set; }
}
