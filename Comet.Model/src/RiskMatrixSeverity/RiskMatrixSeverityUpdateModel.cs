/*
 * Holds the editable severity fields: a required name of at most 255 characters and a required
 * description.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.RiskMatrixSeverity
{
    public class RiskMatrixSeverityUpdateModel
    {
        [Required]
        [MaxLength(255)]
        public string Name { get; set; }

        [Required]
        public string Description { get; set; }
    }
}
