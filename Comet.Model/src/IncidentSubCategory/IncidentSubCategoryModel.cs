/*
 * A sub-category tied to its parent by IncidentCategoryId, with a required name of at most 255
 * characters.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.IncidentSubCategory;

public class IncidentSubCategoryModel
{
    public Guid IncidentSubCategoryId { get; set; }
    public Guid IncidentCategoryId { get; set; }
    [Required]
    [StringLength(255)]
    public string Name { get; set; }
}
