/*
 * A stored review comment. It adds its own Guid, the author's user Guid and user, and created and
 * updated times; GetStatus orders comments by CreatedAt.
 */
using Comet.Model.Models.User;
using System;

namespace Comet.Model.Models.Review
{
    public class ReviewCommentModel : CreateReviewCommentModel
    {
        public Guid ReviewCommentId { get; set; }
        public Guid UserId { get; set; }

        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }

        public ModalUserModel User { get; set; }
    }
}
