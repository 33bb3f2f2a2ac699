/*
 * A full review record. It adds creation and completion details, comments and reviewer users to
 * the editable review fields, and derives a status code from them. GetStatus takes the current
 * time as a parameter, so its result depends only on the model and that argument.
 */
using Comet.Common.Constants;
using Comet.Model.Models.User;
using Comet.Model.User;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Comet.Model.Models.Review
{
    public class ReviewModel : UpdateReviewModel
    {
        public bool Deleted { get; set; }
        public Guid CreatedByUserId { get; set; }
        public DateTimeOffset CreatedAt { get; set; }

        public DateTimeOffset? UpdatedAt { get; set; }

        public DateTimeOffset? CompletedAt { get; set; }

        [Required]
        public bool Closed { get; set; }

        public List<ReviewCommentModel> Comments { get; set; }
        public List<UserModel> ReviewUsers { get; set; }
        public UserModel CreatedByUser { get; set; }

        /// <summary>
        /// Returns "CLO" when the review is closed. Otherwise it replays the comments oldest first.
        /// The first non-null status other than "PEN" sets the result, a "REJ" after "APP"
        /// overrides it, and a "PEN" comment resets the result from any status. Comments with a
        /// null status change nothing.
        /// </summary>
        public string GetStatus(DateTimeOffset now)
        {
            if (Closed)
            {
                return "CLO";
            }
            else
            {
                // The comparison uses UTC, so offsets don't matter; a now exactly equal to DueDate
                // isn't past due.
                var isPastDue = now.UtcDateTime > DueDate.UtcDateTime;

                if (Comments == null || Comments.Count == 0)
                {
                    return isPastDue ? "DUE" : "PEN";
                }
                else
                {
                    var calcStatus = "PEN";

                    foreach (var comment in Comments.OrderBy(c => c.CreatedAt))
                    {
                        // For example, statuses APP, REJ, APP give APP, then REJ. The last APP
                        // meets none of the branches, because calcStatus is REJ, so REJ stands.
                        if (calcStatus == "PEN" && comment.Status != null && comment.Status != "PEN")
                        {
                            calcStatus = comment.Status;
                        }
                        else if (calcStatus == "APP" && comment.Status == "REJ")
                        {
                            calcStatus = "REJ";
                        }
                        else if (comment.Status == "PEN")
                        {
                            calcStatus = "PEN";
                        }
                    }

                    // Only a pending result turns into "DUE"; an approved or rejected result stays
                    // as it is after the due date.
                    return calcStatus == "PEN" && isPastDue ? "DUE" : calcStatus;
                }
            }
        }
    }
}
