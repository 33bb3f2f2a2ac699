/*
 * Editable location fields. Data annotations make Name mandatory when the model is validated.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Location
{
    public class LocationUpdateModel
    {
        public Guid? ParentLocationId { get; set; }

        [Required]
        public string Name { get; set; }

        public bool IsArchived { get; set; }
    }
}
