/*
 * Describes a group by its key, a required name of at most 255 characters, an email address and a
 * GroupUsers string.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Group;

public class GroupModel
{
    [Key]
    public Guid GroupId { get; set; }
    [Required]
    [StringLength(255)]
    public string Name { get; set; }
    public string EmailAddress { get; set; }
    public string GroupUsers { get; set; }
}
