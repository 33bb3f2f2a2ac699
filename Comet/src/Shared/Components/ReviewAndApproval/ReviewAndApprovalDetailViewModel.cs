using Comet.Common.Helpers;
using Comet.Common.Permissions;
using Comet.Model.Models.Review;
using Comet.Resources.ReviewAndApproval;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Comet.Utility;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Components.ReviewAndApproval;

/// <summary>
/// Shared component for reviewing and approval of records.
/// </summary>
public class ReviewAndApprovalDetailViewModel<TModel>
    : ViewModelBase
    where TModel : class
{
    private readonly IReviewRestService<TModel> reviewRestService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly INavigationUiService navigationUiService;
    private readonly ISystemClock systemClock;
    private readonly NavigationManager navigationManager;
    private readonly ClaimsUtility claimsUtility;

    private readonly Guid currentUserId;

    private Guid entityId;
    private Guid reviewId;
    private PermissionSet approvalPermission;
    private PermissionSet reviewPermission;
    private PermissionSet moduleAdminPermission;

    private bool isEdit;
    private bool isInitialised;

    private ReviewModel review;
    private Guid? editCommentId;
    private string editComment;

    private string title;
    private bool approvalRequired;
    private bool reviewRequired;
    private string status;
    private string comment;
    private bool complete;
    private string approveText;
    private string inspectionType;
    private string incidentType;
    private string navigationPrefix;
    private bool canReview;
    private bool isCometLite;

    private Func<bool, Task<List<string>>> checkRequirements;
    private EventCallback? reloadEntity;


    /// <summary>
    /// Create new instance of <see cref="ReviewAndApprovalDetailViewModel<TModel>" />.
    /// </summary>
    /// <param name="reviewRestService">
    /// Service to facilitate communication between the client and server server
    /// relating to reviews and approvals as well as the creation of reviews and approvals.
    /// </param>
    /// <param name="cometModalUiService">Service to facilitate UI interactions for Comet.</param>
    /// <param name="claimsUtility">Provides common functionality for interacting with claims.</param>
    /// <param name="navigationUiService">A service for handling UI navigation related to review and approval.</param>
    /// <param name="systemClock">Service responsible for retrieving the current time.</param>
    /// <param name="navigationManager">Component responsible for handling navigations</param>
    public ReviewAndApprovalDetailViewModel(
        IReviewRestService<TModel> reviewRestService,
        ICometModalUiService cometModalUiService,
        ClaimsUtility claimsUtility,
        INavigationUiService navigationUiService,
        ISystemClock systemClock,
        NavigationManager navigationManager)
    {
        this.reviewRestService = reviewRestService;
        this.cometModalUiService = cometModalUiService;
        this.systemClock = systemClock;
        this.navigationManager = navigationManager;
        this.claimsUtility = claimsUtility;
        // Parsed once at construction, so a missing or malformed UserId claim throws here rather
        // than later when permissions are checked.
        this.currentUserId = Guid.Parse(claimsUtility.UserId);
        this.navigationUiService = navigationUiService;
    }

    /// <summary>
    /// Gets or sets a value indicating whether or not the view model has been fully initialised.
    /// </summary>
    public bool IsInitialised
    {
        get => isInitialised;
        set => SetValue(ref isInitialised, value);
    }

    /// <summary>
    /// Gets or sets the title for the page.
    /// </summary>
    public string Title
    {
        get => title;
        set => SetValue(ref title, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether or not we are currently editing the review.
    /// </summary>
    public bool IsEdit
    {
        get => isEdit;
        set => SetValue(ref isEdit, value);
    }

    /// <summary>
    /// Gets the model containing review and approval properties.
    /// </summary>
    public ReviewModel Review
    {
        get => review;
        set => SetValue(ref review, value);
    }

    /// <summary>
    /// Gets the current status of the review, e.g. "PEN" for pending.
    /// </summary>
    public string Status
    {
        get => status;
        set => SetValue(ref status, value);
    }

    /// <summary>
    /// Gets or sets the comment text being added to a review by the user.
    /// </summary>
    public string Comment
    {
        get => comment;
        set => SetValue(ref comment, value);
    }

    /// <summary>
    /// Gets the unique identifier of the comment the user is currently editing, if there is one.
    /// </summary>
    public Guid? EditCommentId
    {
        get => editCommentId;
        set => SetValue(ref editCommentId, value);
    }

    /// <summary>
    /// Gets or sets the comment text being updated to a review by the user.
    /// </summary>
    public string EditComment
    {
        get => editComment;
        set => SetValue(ref editComment, value);
    }

    /// <summary>
    /// Gets the value which inidicates whether the review is still pending or has been rejected.
    /// </summary>
    public bool Complete
    {
        get => complete;
        set => SetValue(ref complete, value);
    }

    /// <summary>
    /// Approve button text.
    /// </summary>
    public string ApproveText
    {
        get => approveText;
        set => SetValue(ref approveText, value);
    }

    /// <summary>
    /// Initialises the model.
    /// </summary>
    /// <param name="entityId">The unique identifier of the entity we're reviewing.</param>
    /// <param name="reviewId">The unique identifier of the review.</param>
    /// <param name="approvalRequired">Flag to indicate if approval is required on the template.</param>
    /// <param name="reviewRequired">Flag to indicate if review is required on the template.</param>
    /// <param name="isEdit">Whether or not the user can edit the entity.</param>
    /// <param name="canReview">Whether or not the user can review the entity</param>
    /// <param name="complete">Whether or not the review has been completed.</param>
    /// <param name="approvalPermission">The permissions of the current user.</param>
    /// <param name="inspectionType">Type of the inspection currently being reviewed.</param>
    /// <param name="navigationPrefix">Prefix that determine where the review is coming from.</param>
    /// <param name="incidentType">Type of incident currently being reviewed.</param>
    /// <param name="reloadEntity">Callback to reload the entity being reviewed.</param>
    /// <param name="checkRequirements">
    /// Method to check the entity validation. If this returns a non-empty list then the response is not sent.
    /// </param>
    public async Task Init(Guid entityId,
        Guid reviewId,
        bool reviewRequired,
        bool approvalRequired,
        bool isEdit,
        bool canReview,
        bool complete,
        PermissionSet approvalPermission,
        PermissionSet reviewPermission,
        PermissionSet moduleAdminPermission,
        string inspectionType,
        string incidentType,
        string navigationPrefix,
        EventCallback? reloadEntity,
        Func<bool, Task<List<string>>> checkRequirements,
        bool isCometLite)
    {
        this.reloadEntity = reloadEntity;
        this.entityId = entityId;
        this.reviewId = reviewId;
        this.reviewRequired = reviewRequired;
        this.approvalRequired = approvalRequired;
        this.approvalPermission = approvalPermission;
        this.moduleAdminPermission = moduleAdminPermission;
        this.reviewPermission = reviewPermission;
        this.inspectionType = inspectionType;
        this.navigationPrefix = navigationPrefix;
        this.incidentType = incidentType;
        this.canReview = canReview;
        this.checkRequirements = checkRequirements;
        this.isCometLite = isCometLite;

        IsEdit = isEdit;
        Complete = complete;
        // The review is loaded before IsInitialised is set, so the view never renders with a null
        // Review while initialised.
        await LoadReview();

        IsInitialised = true;
    }

    /// <summary>
    /// Navigates back to the review and approval page.
    /// </summary>
    public void GoBack()
    {
        if (isCometLite)
        {
            navigationUiService.NavigateToReviewAndApprovalLite(navigationPrefix, entityId);
        }
        else
        {
            navigationUiService.NavigateToReviewAndApproval(navigationPrefix, entityId);
        }
    }

    /// <summary>
    /// This function gets triggered when the user clicks on the edit request icon.
    /// </summary>
    public async Task EditReview()
    {
        var result = await cometModalUiService.ShowRequestReviewModal<TModel>(
            Review.IsApproval, entityId, approvalPermission, reviewPermission, reviewId, inspectionType, incidentType);

        if (result.Cancelled)
        {
            return;
        }

        var updateReview = result.GetResult<UpdateReviewModel>();

        if (updateReview != null)
        {
            await reviewRestService.RequestReview(updateReview);
            await LoadReview();
        }
        else
        {
            // Reached when the modal returns no update model; the parent entity is reloaded before
            // leaving, and a null callback is skipped.
            await (reloadEntity?.InvokeAsync() ?? Task.CompletedTask);
            GoBack();
        }
    }

    /// <summary>
    /// Puts a comment into edit mode.
    /// </summary>
    /// <param name="comment">The comment to be edited.</param>
    public void SetEdit(ReviewCommentModel comment)
    {
        EditCommentId = comment.ReviewCommentId;
        EditComment = comment.Comment;
    }

    /// <summary>
    /// Cancels the current comment edit operation.
    /// </summary>
    public void CancelEdit()
    {
        // Resets to null, which frees CanEditComment to allow another comment to be edited.
        EditCommentId = default;
        EditComment = null;
    }

    /// <summary>
    /// Determines if the user can approve or reject the review.
    /// </summary>
    /// <returns>True if the user can approve; otherwise false.</returns>
    public bool CanApproveReject()
    {
        if (!canReview)
        {
            return false;
        }

        if (!Review.ReviewUserIds.Contains(currentUserId))
        {
            return false;
        }

        // A rejected review is answered with a comment by the requester or admin, not with another
        // approve or reject, so the two actions never show together.
        if (CanComment())
        {
            return false;
        }

        // Find the last pending comment
        ReviewCommentModel lastPendingComment = null;

        // The latest "PEN" comment marks the most recent resend; only responses after it count, so
        // a reviewer can respond again to each resend.
        foreach (var comment in Review.Comments.Where(c => c.Status == "PEN"))
        {
            if (lastPendingComment == null ||
                lastPendingComment.UpdatedAt < comment.UpdatedAt)
            {
                lastPendingComment = comment;
            }
        }

        // Find the users last comment
        ReviewCommentModel lastUserComment = null;

        // With no pending comment every comment by the user counts, so any earlier response blocks
        // a second one.
        foreach (var comment in Review.Comments.Where(
                     c => c.UserId == currentUserId && (lastPendingComment == null || c.UpdatedAt > lastPendingComment.UpdatedAt)))
        {
            if (lastUserComment == null ||
                lastUserComment.UpdatedAt < comment.UpdatedAt)
            {
                lastUserComment = comment;
            }
        }

        // If the user has already given a response
        // then they cannot approve or reject again
        return lastUserComment == null;
    }

    /// <summary>
    /// Whether or not the user can add a comment to the review.
    /// </summary>
    /// <returns>True if the user can add a comment; otherwise false.</returns>
    public bool CanComment()
    {
        // Comments are only allowed on a rejected review, and only by its creator or a module
        // admin.
        return canReview &&
            Status == "REJ" &&
            (currentUserId == review.CreatedByUserId || claimsUtility.HasPermissions(moduleAdminPermission));
    }

    /// <summary>
    /// Whether or not the user can edit a comment.
    /// </summary>
    /// <param name="comment">The comment to be edited.</param>
    /// <returns>True if the comment can be set to edit state.</returns>
    public bool CanEditComment(ReviewCommentModel comment)
    {
        // Only one comment can be in edit mode at a time, and only the author can edit it.
        return canReview && comment.UserId == currentUserId && !EditCommentId.HasValue;
    }

    /// <summary>
    /// Whether or not the comment has been edited.
    /// </summary>
    /// <param name="comment">The comment.</param>
    /// <returns>True if the comment has been edited; otherwise false.</returns>
    public bool Edited(ReviewCommentModel comment)
    {
        // A comment counts as edited only when its UpdatedAt is later than its CreatedAt; equal
        // times mean it was never changed.
        return comment.UpdatedAt > comment.CreatedAt;
    }

    /// <summary>
    /// Generates the text to be displayed for the user with the initial request.
    /// </summary>
    /// <returns>The text which shows whether or not the review request was for approval or for a review.</returns>
    public string GetReviewText()
    {
        return Review.IsApproval
            ? Comet.Resources.ReviewAndApproval.ReviewAndApproval.SentForApproval
            : Comet.Resources.ReviewAndApproval.ReviewAndApproval.SentForReview;
    }

    /// <summary>
    /// Gets the text to be displayed for the review comment.
    /// </summary>
    /// <param name="comment">The comment.</param>
    /// <returns>The display text.</returns>
    public string GetCommentText(ReviewCommentModel comment)
    {
        // "REJ" is checked first because its text is the same for reviews and approvals.
        if (comment.Status == "REJ")
        {
            return Comet.Resources.ReviewAndApproval.ReviewAndApproval.UserRequestedChanges;
        }

        return Review.IsApproval
            ? comment.Status switch
            {
                "APP" => Comet.Resources.ReviewAndApproval.ReviewAndApproval.UserAcceptedApproval,
                "PEN" => Comet.Resources.ReviewAndApproval.ReviewAndApproval.UserResentApproval,
                _ => throw new NotSupportedException("Status '" + comment.Status + "' is not expected.")
            }
            : comment.Status switch
            {
                "APP" => Comet.Resources.ReviewAndApproval.ReviewAndApproval.UserAcceptedReview,
                "PEN" => Comet.Resources.ReviewAndApproval.ReviewAndApproval.UserResentReview,
                _ => throw new NotSupportedException("Status '" + comment.Status + "' is not expected.")
            };
    }

    /// <summary>
    /// Adds a new comment to the review.
    /// </summary>
    public async Task AddComment()
    {
        await Respond("PEN");
    }

    /// <summary>
    /// Updates the comment in the database.
    /// </summary>
    public async Task UpdateComment()
    {
        // EditCommentId.Value throws if no comment is in edit mode, so this must only run after
        // SetEdit.
        var comment = new UpdateReviewCommentModel
        {
            ReviewCommentId = EditCommentId.Value,
            Comment = EditComment
        };

        await reviewRestService.UpdateComment(comment);

        EditCommentId = null;
        EditComment = null;

        await LoadReview();
    }

    /// <summary>
    /// Responds to a request for an approval.
    /// </summary>
    public async Task Approve()
    {
        await Respond("APP");
    }

    /// <summary>
    /// Responds to a request for an approval.
    /// </summary>
    public async Task Reject()
    {
        await Respond("REJ");
    }

    /// <summary>
    /// Handles the comment for review being updated.
    /// </summary>
    /// <param name="e">The event args which include the update value.</param>
    public void CommentUpdated(ChangeEventArgs e)
    {
        Comment = e.Value?.ToString();
    }

    /// <summary>
    /// Handles the comment for a review being edited to be updated.
    /// </summary>
    /// <param name="e">The event args which include the update value.</param>
    public void EditCommentUpdated(ChangeEventArgs e)
    {
        EditComment = e.Value?.ToString();
    }

    /// <summary>  
    /// Returns the appropriate tooltip content for the edit button  
    /// based on permissions and review status.  
    /// </summary>  
    /// <returns>Tooltip content.</returns>  
    public string EditTooltipContent()  
    {  
        if (Status == "APP" || Review.Closed)  
        {  
            return Comet.Resources.ReviewAndApproval.ReviewAndApproval.EditTooltipRequestComplete;  
        }  
        return Comet.Resources.ReviewAndApproval.ReviewAndApproval.EditTooltipNoPermissions;  
    }  

    /// <summary>
    /// Loads the review from the server and updates the view.
    /// </summary>
    private async Task LoadReview()
    {
        Review = await reviewRestService.GetReview(reviewId);

        if (Review == null)
        {
            return;
        }

        // Refresh review status on view load
        Status = Review.GetStatus(systemClock.UtcNow);
        // canReview can only be narrowed here, never widened, so reloading after an approval or
        // close keeps it false. Rejected reviews stay open to the creator even without the review
        // or approval permission.
        canReview = canReview &&
            Status != "APP" &&
            !Review.Closed &&
            (Status == "REJ" || claimsUtility.HasPermissions(Review.IsApproval ? approvalPermission : reviewPermission));
        // Editing is turned off once the review is approved or closed, and never turned back on by
        // a reload.
        IsEdit = IsEdit && Status != "APP" && !Review.Closed;

        ApproveText = Review.IsApproval
            ? Comet.Resources.ReviewAndApproval.ReviewAndApproval.Approve
            : Comet.Resources.ReviewAndApproval.ReviewAndApproval.ConfirmReview;

        Title = GetTitle();

        // If this is a pending approval, check whether the review has finished
        if (Review.IsApproval &&
            (Status == "PEN" || Status == "DUE"))
        {
            // Only a pending or due approval makes this extra server call; when it reports
            // finished, the button reads "approve and close".
            var finished = await reviewRestService.ReviewFinished(Review.ReviewId);

            if (finished)
            {
                ApproveText = Comet.Resources.ReviewAndApproval.ReviewAndApproval.ApproveAndClose;
            }
        }
    }

    /// <summary>
    /// Submits the response message with the specified status to the server.
    /// </summary>
    /// <param name="status">The status code of the response.</param>
    private async Task Respond(string status)
    {
        // Validation runs only for approve and comment; a reject is always sent, even when the
        // entity has validation errors.
        if (status == "APP" || status == "PEN")
        {
            if (checkRequirements != null)
            {
                var validationErrors = await checkRequirements.Invoke(Review.IsApproval);

                if (validationErrors.Count > 0)
                {
                    // A non-empty list stops the response; showing the errors is left to the
                    // callback.
                    return;
                }
            }
        }


        var commentModel = new CreateReviewCommentModel
        {
            Comment = Comment,
            Status = status,
            ReviewId = reviewId
        };

        // Uses the field rather than the Review property; both hold the same loaded model.
        if (review.IsApproval)
        {
            await reviewRestService.UpdateApproval(commentModel);
        }
        else
        {
            await reviewRestService.UpdateReview(commentModel);
        }


        // The parent is reloaded before navigating away so it shows the new status.
        await (reloadEntity?.InvokeAsync() ?? Task.CompletedTask);
        GoBack();
    }

    /// <summary>
    /// Gets the title.
    /// </summary>
    private string GetTitle()
    {
        if (reviewRequired && approvalRequired)
        {
            return Comet.Resources.ReviewAndApproval.ReviewAndApproval.Review
                + " & "
                + Comet.Resources.ReviewAndApproval.ReviewAndApproval.Approval;
        }

        if (approvalRequired)
        {
            return Comet.Resources.ReviewAndApproval.ReviewAndApproval.Approval;
        }

        if (reviewRequired)
        {
            return Comet.Resources.ReviewAndApproval.ReviewAndApproval.Review;
        }

        // A template requiring neither a review nor an approval gets an empty title.
        return string.Empty;
    }
}
