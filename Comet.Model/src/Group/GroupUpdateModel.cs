/*
 * Input for a group's name and email. The name must be non-blank and at most 255 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Group;

public class GroupUpdateModel
{
    [Required]
    [StringLength(255)]
    public string Name { get; set; }
    public string EmailAddress { get; set; }
}
