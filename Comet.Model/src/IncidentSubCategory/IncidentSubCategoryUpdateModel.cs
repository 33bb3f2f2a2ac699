/*
 * Input for a sub-category's parent category and its name, which must be non-blank and at most 255
 * characters.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentSubCategory;

public class IncidentSubCategoryUpdateModel
{
    public Guid IncidentCategoryId { get; set; }
    [Required]
    [StringLength(255)]
    public string Name { get; set; }
}
