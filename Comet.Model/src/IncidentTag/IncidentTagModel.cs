/*
 * Joins an incident to a tag by their ids and carries the tag's name for display.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentTag;

public class IncidentTagModel
{
    public Guid IncidentTagId { get; set; }
    [Required]
    public Guid IncidentId { get; set; }
    [Required]
    public Guid TagId { get; set; }
    public string TagName { get; set; }
}
