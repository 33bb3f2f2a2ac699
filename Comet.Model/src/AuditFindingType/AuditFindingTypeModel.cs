/*
 * Holds a finding type's id, its required name and a Deleted flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditFindingType
{
    public class AuditFindingTypeModel
    {
        public Guid AuditFindingTypeId { get; set; }
        [Required]
        public string Name { get; set; }
        public bool Deleted { get; set; }
    }
}
