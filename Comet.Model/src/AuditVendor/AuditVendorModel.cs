/*
 * Describes an audit vendor by its id and required name.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditVendor;

public class AuditVendorModel
{
    public Guid AuditVendorId { get; set; }

    [Required]
    public string Name { get; set; }
}
