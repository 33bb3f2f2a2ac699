/*
 * Pairs an audit section id with a new Order value; both properties are marked Required.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditSection
{
    public class AuditSectionOrderUpdateModel
    {
        [Required]
        public System.Guid AuditSectionId { get; set; }
        [Required]
        public int Order { get; set; }
    }
}
