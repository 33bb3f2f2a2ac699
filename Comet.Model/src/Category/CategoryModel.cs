/*
 * A category with its identifier, a required name of at most 255 characters, its incident type
 * strings and a deleted flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Category
{
    public class CategoryModel
    {
        public Guid CategoryId { get; set; }

        [Required]
        [StringLength(255)]
        public string Name { get; set; }

        public List<string> IncidentTypes { get; set; }

        public bool Deleted { get; set; }
    }
}
