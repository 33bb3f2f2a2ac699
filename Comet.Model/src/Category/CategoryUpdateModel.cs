/*
 * Editable category fields: a required name of at most 255 characters and its incident type list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Category
{
    public class CategoryUpdateModel
    {
        [Required]
        [StringLength(255)]
        public string Name { get; set; }

        public List<string> IncidentTypes { get; set; }
    }
}
