/*
 * Editable fields of a finding type: a required name and the Deleted flag.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditFindingType
{
    public class AuditFindingTypeUpdateModel
    {
        [Required]
        public string Name { get; set; }
        public bool Deleted { get; set; }
    }
}
