/*
 * A new comment on a review: required text, plus an optional status code that
 * ReviewModel.GetStatus reads.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Review
{
    public class CreateReviewCommentModel
    {
        public Guid ReviewId { get; set; }

        [Required]
        public string Comment { get; set; }

        public string Status { get; set; }
    }
}
