/*
 * Comment models for cases: the create form requires a case id, while the stored form adds its own
 * key.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.Models.Comment;

namespace Comet.Model.Models.CaseComment;

public class CaseCommentCreateModel : CommentModel
{
    [Required]
    public Guid CaseId { get; set; }
}

public class CaseCommentModel : CommentModel
{
    [Key]
    public Guid CaseCommentId { get; set; }
    public Guid CaseId { get; set; }
}
