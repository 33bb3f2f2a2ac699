/*
 * Metadata for a document tied to an incident: a name and a type, each required and at most 255
 * characters, plus a creation time.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentDocument;

public class IncidentDocumentModel
{
    public Guid IncidentDocumentId { get; set; }
    public Guid IncidentId { get; set; }
    [Required]
    [StringLength(255)]
    public string Name { get; set; }
    [Required]
    [StringLength(255)]
    public string Type { get; set; }
    [Required]
    public DateTime Created { get; set; }
}
