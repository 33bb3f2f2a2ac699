/*
 * Name and abbreviation for a risk matrix category. Both are required, the name is at most 255
 * characters and the abbreviation at most 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixCategory;

public class RiskMatrixCategoryUpdateModel
{
    [Required]
    [StringLength(255)]
    public string Name { get; set; }

    [Required]
    [StringLength(3)]
    public string Abbreviation { get; set; }
}
