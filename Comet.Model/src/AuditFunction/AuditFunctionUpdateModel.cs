/*
 * Carries only the required name of an audit function for edits.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditFunction
{
    public class AuditFunctionUpdateModel
    {
        [Required]
        public string Name { get; set; }
    }
}
