/*
 * Glossary term with a required term and description; the full model only adds its id.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.GlossaryTerm;

public class GlossaryTermModel : GlossaryTermUpdateModel
{
    public Guid GlossaryTermId { get; set; }
}

public class GlossaryTermUpdateModel
{
    [Required]
    public string Term { get; set; }

    [Required]
    public string Description { get; set; }
}
