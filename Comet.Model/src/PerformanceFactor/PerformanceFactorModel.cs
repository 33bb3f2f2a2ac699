/*
 * Performance factor record with an ordering number, code, tooltip and culture. Data annotations
 * mark the Guid as key and require a category and description of at most 255 characters each.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.PerformanceFactor
{
    public class PerformanceFactorModel
    {
        [Key]
        public Guid PerformanceFactorId { get; set; }

        [Required]
        [StringLength(255)]
        public string PerformanceFactorCategory { get; set; }

        [Required]
        [StringLength(255)]
        public string PerformanceFactorDescription { get; set; }

        public int Order { get; set; }

        public string Code { get; set; }

        public string ToolTip { get; set; }
        
        public string Culture { get; set; }
    }
}
