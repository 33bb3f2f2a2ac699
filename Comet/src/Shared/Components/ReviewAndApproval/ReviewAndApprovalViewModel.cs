using System.Reactive.Disposables;
using Comet.Common.Helpers;
using Comet.Common.Permissions;
using Comet.Model.Models.Review;
using Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Utility;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Components.ReviewAndApproval;

/// <summary>
/// Shared component for reviewing and approval of records.
/// </summary>
public class ReviewAndApprovalViewModel<TModel>
    : ViewModelBase, IDisposable
    where TModel : class
{
    private readonly IReviewRestService<TModel> reviewRestService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IToastUiService toastUiService;
    private readonly ISystemClock systemClock;
    private readonly CompositeDisposable subscriptionSink = new();
    private Guid entityId;
    private bool isInitialised;
    private string title;
    private bool reviewRequired;
    private bool approvalRequired;
    private bool complete;
    private bool reviewsApproved;
    private bool userIsAdmin;
    private bool hasApprovalRequest;
    private List<ReviewModel> reviews;
    private bool isEdit;
    private bool singleApproval;
    private bool singleReview;
    private PermissionSet approvalPermission;
    private PermissionSet reviewPermission;
    private string inspectionType;
    private string incidentType;
    private string navigationPrefix;
    private EventCallback? reloadEntity;
    private Func<bool, Task<List<string>>> checkRequirements;
    private bool isCometLite;


    /// <summary>
    /// Create new instance of <see cref="ReviewAndApprovalViewModel<TModel>" />.
    /// </summary>
    /// <param name="reviewRestService">
    /// Service to facilitate communication between the client and server server
    /// relating to reviews and approvals as well as the creation of reviews and approvals.
    /// </param>
    /// <param name="cometModalUiService">Service to facilitate UI interactions for Comet.</param>
    /// <param name="toastUiService">Service for handling Toast UI interactions.</param>
    /// <param name="systemClock">Service responsible for retrieving the current time.</param>
    /// <param name="claimsUtility">Middleware for processing User (Claims)</param>
    public ReviewAndApprovalViewModel(
        IReviewRestService<TModel> reviewRestService,
        ICometModalUiService cometModalUiService,
        IToastUiService toastUiService,
        ISystemClock systemClock,
        ClaimsUtility claimsUtility)
    {
        this.reviewRestService = reviewRestService;
        this.cometModalUiService = cometModalUiService;
        this.toastUiService = toastUiService;
        this.systemClock = systemClock;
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
    /// Gets or sets a value indicating whether or not the template requires a review.
    /// </summary>
    public bool ReviewRequired
    {
        get => reviewRequired;
        set => SetValue(ref reviewRequired, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether or not all the reviews have been approved.
    /// </summary>
    public bool ReviewsApproved
    {
        get => reviewsApproved;
        set => SetValue(ref reviewsApproved, value);
    }

    /// <summary>
    /// Gets the list of reviews and approvals for the record.
    /// </summary>
    public List<ReviewModel> Reviews
    {
        get => reviews;
        set => SetValue(ref reviews, value);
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
    /// Indicates whether or not the current user is a module admin.
    /// </summary>
    public bool UserIsAdmin
    {
        get => userIsAdmin;
        set => SetValue(ref userIsAdmin, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether or not an approval request exists.
    /// </summary>
    public bool HasApprovalRequest
    {
        get => hasApprovalRequest;
        set => SetValue(ref hasApprovalRequest, value);
    }

    /// <summary>
    /// Gets a value indicating whether or not the review has been approved.
    /// </summary>
    public bool Complete
    {
        get => complete;
        set => SetValue(ref complete, value);
    }

    /// <summary>
    /// Indicates the type of inspection currently in view.
    /// </summary>
    public string InspectionType
    {
        get => inspectionType;
        set => SetValue(ref inspectionType, value);
    }

    /// <summary>
    /// Gets or sets the prefix for the navigation path to go to the current page.
    /// </summary>
    public string NavigationPrefix
    {
        get => navigationPrefix;
        set => SetValue(ref navigationPrefix, value);
    }
    
    /// <summary>
    /// Gets the currnt time.
    /// </summary>
    public DateTimeOffset Now => systemClock.Now;

    /// <summary>
    /// Clean up subscriptions.
    /// </summary>
    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    /// <summary>
    /// Initialises the <see cref="ReviewAndApprovalViewModel{TModel}" /> with entity specific values.
    /// </summary>
    /// <param name="entityId">The unique identifier of the entity for which we're getting info about reviews.</param>
    /// <param name="approvalPermission">The relevant approval permissiotn</param>
    /// <param name="reviewPermission">The relevant review permission.</param>
    /// <param name="inspectionType">Type of inspection (if this review its coming from an inspection).</param>
    /// <param name="navigationPrefix">Prefix that determine where the review is coming from.</param>
    /// <param name="singleApproval">Whether or not there can be only one approval at a time.</param>
    /// <param name="singleReview">Whether or not there can be only one review at a time.</param>
    /// <param name="reloadEntity">Callback for reloading the entity being reviewed.</param>
    /// <param name="checkRequirements">Callback for check the entity validation.</param>
    public async Task Init(
        Guid entityId,
        PermissionSet approvalPermission,
        PermissionSet reviewPermission,
        string inspectionType,
        string incidentType,
        string navigationPrefix,
        bool singleApproval,
        bool singleReview,
        EventCallback reloadEntity,
        Func<bool, Task<List<string>>> checkRequirements,
        bool isCometLite)
    {
        this.entityId = entityId;
        this.approvalPermission = approvalPermission;
        this.reviewPermission = reviewPermission;
        this.inspectionType = inspectionType;
        this.incidentType = incidentType;
        this.navigationPrefix = navigationPrefix;
        this.singleApproval = singleApproval;
        this.singleReview = singleReview;
        this.reloadEntity = reloadEntity;
        this.checkRequirements = checkRequirements;
        this.isCometLite = isCometLite;

        await LoadReviews();
        IsInitialised = true;
    }

    /// <summary>
    /// Sets the <see cref="IsEdit" />, <see cref="Complete" />, <see cref="reviewRequired" /> and
    /// <see cref="approvalRequired" /> according to what is set in the parent form.
    /// </summary>
    /// <param name="isEdit">Whether or not the user is allowed to edit the entity.</param>
    /// <param name="complete">Indicates if the template has any review or approval.</param>
    /// <param name="reviewRequired">Whether or not the template requires at least one review.</param>
    /// <param name="approvalRequired">Whether or not the template requires at least one approval.</param>
    public void SetParameters(bool isEdit, bool complete, bool reviewRequired, bool approvalRequired)
    {
        IsEdit = isEdit;
        Complete = complete;
        this.reviewRequired = reviewRequired;
        this.approvalRequired = approvalRequired;
        Title = GetTitle();
    }

    /// <summary>
    /// Sends a request for review or approval according to the
    /// selected dropdown list item and the selected number of days in which it should be completed.
    /// </summary>
    /// <param name="isApproval">True if this is an approval; otherwise false.</param>
    public async Task SendForReview(bool isApproval)
    {
        string reviewOrApproval = isApproval ? Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.Approval : Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.Review;

        if (checkRequirements != null)
        {
            // Run the validation check
            var validationErrors = await checkRequirements.Invoke(isApproval);

            if (validationErrors.Count > 0)
            {
                // Validation failed - cancel the request
                return;
            }
        }

        var result =
            await cometModalUiService.ShowRequestReviewModal<TModel>(isApproval, entityId, approvalPermission, reviewPermission, reviewId: null, inspectionType: inspectionType, incidentType: incidentType);

        if (result.Cancelled)
        {
            return;
        }

        var review = result.GetResult<UpdateReviewModel>();
        // A null result means the request was not created; the error toast is shown but the list
        // is still reloaded.
        var createdReview = await reviewRestService.RequestReview(review);

        if (createdReview != null)
        {
            toastUiService.ShowSuccess(
                string.Format(Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.RequestAction, reviewOrApproval),
                string.Format(Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.RequestActionSuccess, reviewOrApproval));
        }
        else
        {
            toastUiService.ShowError(
                string.Format(Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.RequestAction, reviewOrApproval),
                Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.RequestActionError);
        }

        await LoadReviews();
        // If the stored callback is null this awaits a null task and throws; EventCallback itself
        // is a struct, so through Init this value is set.
        await reloadEntity?.InvokeAsync();
    }

    /// <summary>
    /// Determines whether or not we are allowed to create a new approval request.
    /// </summary>
    /// <returns>True if we can request an approval; otherwise false.</returns>
    public bool CanApprove()
    {
        var canRequest = true;

        if (singleApproval && Reviews.Any())
        {
            // With single approval on, any approval that is not yet closed blocks a new request,
            // whatever its status.
            canRequest = !Reviews.Any(c => c.IsApproval && !c.Closed);
        }

        return !Complete
               && canRequest;
    }

    /// <summary>
    /// Determines whether or not we are allowed to create a new review request.
    /// </summary>
    /// <returns>True if we can request a review; otherwise false.</returns>
    public bool CanReview()
    {
        // With single review on, an open review blocks a new one until it is approved or closed.
        return !Complete
               && (!singleReview || !Reviews.Any(r => !r.IsApproval && !r.Closed && r.GetStatus(Now) != "APP"));
    }

    /// <summary>
    /// Navigates to the selected review's detail page according to the item in the list.
    /// </summary>
    /// <param name="entityId">The unique identifier of the entity for which we're getting info about reviews.</param>
    /// <param name="reviewId">The unique identifier of the review.</param>
    public string NavigateToReviewAndApprovalDetails(Guid entityId, Guid reviewId)
    {
        if (isCometLite)
        {
            return $"review-and-approval-lite/{entityId}/detail/{reviewId}";
        }

        return $"review-and-approval/{entityId}/detail/{reviewId}";
    }

    /// <summary>
    /// Gets the title.
    /// </summary>
    private string GetTitle()
    {
        if (reviewRequired && approvalRequired)
        {
            return Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.ReviewAndApprovalName;
        }

        if (reviewRequired)
        {
            return Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.Review;
        }

        return Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.Approval;
    }

    /// <summary>
    /// Loads the list of reviews.
    /// </summary>
    private async Task LoadReviews()
    {
        var reviews = await reviewRestService.GetReviewsByEntityId(entityId);

        foreach (var review in reviews)
        {
            // Dates are converted to local time once, as they are loaded, so the list shows local
            // dates; running this twice on the same objects would shift them again.
            review.DueDate = review.DueDate.ToLocalTime();
            review.CreatedAt = review.CreatedAt.ToLocalTime();
        }
        Reviews = reviews;
        var reviewsOnly = Reviews.Where(r => !r.IsApproval && !r.Closed);
        // Requires at least one open review; with none open, ReviewsApproved is false rather than
        // vacuously true. Example: two open reviews with one "APP" and one "PEN" give false.
        ReviewsApproved = reviewsOnly.Count() > 0 && reviewsOnly.All(r => r.GetStatus(systemClock.Now) == "APP");
        // Closed approvals are ignored, so only a live approval request counts.
        HasApprovalRequest = Reviews.Any(r => r.IsApproval && !r.Closed);
    }
}
