/*
 * Editable fields of an audit criterion: a required name and the Deleted flag.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditCriteria
{
    public class AuditCriteriaUpdateModel
    {
        [Required]
        public string Name { get; set; }
        public bool Deleted { get; set; }
    }
}
