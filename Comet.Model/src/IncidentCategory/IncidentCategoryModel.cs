/*
 * A category id with a required name of at most 255 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentCategory;

public class IncidentCategoryModel
{
    public Guid IncidentCategoryId { get; set; }
    [Required]
    [StringLength(255)]
    public string Name { get; set; }
}
