/*
 * Holds a tag's id and its required name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Tag
{
    public class TagModel
    {
        public Guid TagId { get; set; }

        [Required]
        public string Name { get; set; }
    }
}
