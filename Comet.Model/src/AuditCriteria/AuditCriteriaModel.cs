/*
 * Holds an audit criterion's id, its required name and a Deleted flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditCriteria
{
    public class AuditCriteriaModel
    {
        public Guid AuditCriteriaId { get; set; }
        [Required]
        public string Name { get; set; }
        public bool Deleted { get; set; }
    }
}
