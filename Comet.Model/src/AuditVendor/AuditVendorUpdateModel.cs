/*
 * Carries only the required name used when saving an audit vendor.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.AuditVendor;

public class AuditVendorUpdateModel
{
    [Required]
    public string Name { get; set; }
}
