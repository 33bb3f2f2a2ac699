/*
 * Holds editable score fields; Name and Colour are required, while [Required] on Order and
 * NonConformance cannot fail for value types.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.ScoringSet
{
    public class ScoreUpdateModel
    {
        [Required]
        public string Name { get; set; }

        [Required]
        public string Colour { get; set; }

        [Required]
        public int Order { get; set; }

        [Required]
        public bool NonConformance { get; set; }

        public string Description { get; set; }
    }
}
