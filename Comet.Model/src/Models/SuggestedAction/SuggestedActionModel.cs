/*
 * Holds a suggested action's id and its required description text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.SuggestedAction
{
    public class SuggestedActionModel
    {
        [Key]
        public Guid ActionId { get; set; }
        [Required]
        public string Description { get; set; }
    }
}
