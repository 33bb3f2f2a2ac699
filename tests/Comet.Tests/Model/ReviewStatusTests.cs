/*
 * Checks the status string a review reports at a fixed instant. Each case builds a review from a
 * closed flag, a due date offset from that instant and comments whose statuses are replayed by
 * creation time.
 */
using Comet.Model.Models.Review;
using Xunit;

namespace Comet.Tests.Model;

/// <summary>
/// ReviewModel.GetStatus: what the review and approval panels show as a review's state.
/// </summary>
public class ReviewStatusTests
{
    /// <summary>
    /// A fixed instant handed to GetStatus, so the due-date cases never depend on the clock.
    /// </summary>
    private static readonly DateTimeOffset Now = new DateTimeOffset(2024, 3, 5, 12, 0, 0, TimeSpan.Zero);

    /// <summary>
    /// Closed wins with CLO. A rejection stays REJ even when an approval follows it, while a later
    /// PEN replaces an earlier APP. An approval stands past the due date, but REJ then PEN past it
    /// reads DUE.
    /// </summary>
    [Theory]
    [InlineData(true, 1, "", "CLO")]
    [InlineData(false, 1, "", "PEN")]
    [InlineData(false, -1, "", "DUE")]
    [InlineData(false, 1, "APP", "APP")]
    [InlineData(false, 1, "APP,REJ", "REJ")]
    [InlineData(false, 1, "REJ,APP", "REJ")]
    [InlineData(false, 1, "APP,PEN", "PEN")]
    [InlineData(false, -1, "REJ,PEN", "DUE")]
    [InlineData(false, -1, "APP", "APP")]
    public void GetStatus_ReplaysTheCommentsOldestFirst(bool closed, int daysUntilDue, string commentStatuses, string expected)
    {
        // RemoveEmptyEntries turns the empty string into no comments at all.
        var statuses = commentStatuses.Split(',', StringSplitOptions.RemoveEmptyEntries);
        // Status i is stamped at Now minus 10 hours plus i hours, so for APP,REJ the APP comes at
        // -10h and the REJ at -9h.
        var review = new ReviewModel
        {
            Closed = closed,
            DueDate = Now.AddDays(daysUntilDue),
            // Listed newest first, so the replay order has to come from CreatedAt.
            Comments = statuses
                .Select((status, i) => new ReviewCommentModel { Status = status, CreatedAt = Now.AddHours(-10 + i) })
                .Reverse()
                .ToList()
        };

        Assert.Equal(expected, review.GetStatus(Now));
    }

    [Fact]
    public void GetStatus_PassesOverACommentWithoutAStatus()
    {
        // The comment without a Status is older than the approval and must neither reset nor hide
        // it.
        var review = new ReviewModel
        {
            DueDate = Now.AddDays(1),
            Comments = new List<ReviewCommentModel>
            {
                new ReviewCommentModel { Comment = "Looked at the photos", CreatedAt = Now.AddHours(-2) },
                new ReviewCommentModel { Status = "APP", CreatedAt = Now.AddHours(-1) }
            }
        };

        Assert.Equal("APP", review.GetStatus(Now));
    }
}
