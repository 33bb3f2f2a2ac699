/*
 * Describes a risk matrix category: a required name of at most 255 characters, an abbreviation, a
 * sort order, a creation time and an IsDeleted flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixCategory
{
    public class RiskMatrixCategoryModel
    {
        [Key]
        public Guid RiskMatrixCategoryId { get; set; }

        [Required]
        [StringLength(255)]
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public int Order { get; set; }

        public DateTime Created { get; set; }
        public bool IsDeleted { get; set; }
    }
}
