/*
 * Update payload for an investigation comment; it declares its own text and audit fields instead
 * of inheriting CommentModel.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationComment;

public class InvestigationCommentUpdateModel
{
    [Required]
    public required Guid InvestigationId { get; set; }

    [Required]
    public required string Comment { get; set; }

    public DateTime Created { get; set; }

    public string? CreatedBy { get; set; }
}
