/*
 * Edits an existing comment, found by its Guid, using the create fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Review
{
    public class UpdateReviewCommentModel : CreateReviewCommentModel
    {
        public Guid ReviewCommentId { get; set; }
    }
}
