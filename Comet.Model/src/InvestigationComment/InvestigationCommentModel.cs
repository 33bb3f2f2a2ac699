/*
 * Stored investigation comment: the shared comment fields plus its own key and the owning
 * investigation id.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.Models.Comment;

namespace Comet.Model.InvestigationComment;

public class InvestigationCommentModel : CommentModel
{
    [Key]
    public required Guid InvestigationCommentId { get; set; }

    [Required]
    public required Guid InvestigationId { get; set; }
}
