/*
 * Extends the shared comment fields with the investigation id a new comment belongs to.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.Models.Comment;

namespace Comet.Model.InvestigationComment;

public class InvestigationCommentCreateModel : CommentModel
{
    [Required]
    public required Guid InvestigationId { get; set; }
}
