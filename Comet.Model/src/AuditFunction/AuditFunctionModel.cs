/*
 * Holds an audit function's id and its required name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditFunction
{
    public class AuditFunctionModel
    {
        public Guid AuditFunctionId { get; set; }
        [Required]
        public string Name { get; set; }
    }
}
