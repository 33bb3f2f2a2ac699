/*
 * Input for a category name, which is required and capped at 255 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentCategory;

public class IncidentCategoryUpdateModel
{
    [Required]
    [StringLength(255)]
    public string Name { get; set; }
}
