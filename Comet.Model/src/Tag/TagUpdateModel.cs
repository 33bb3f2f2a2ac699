/*
 * Carries just the required tag name, with no id.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Tag
{
    public class TagUpdateModel
    {
        [Required]
        public string Name { get; set; }
    }
}
