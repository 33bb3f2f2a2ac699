/*
 * Drives the dialog that creates or edits a review or approval request for one entity. InitAsync
 * must run first, because it stores the dialog reference, loads an existing request or builds a
 * new one, creates the EditContext and fills the list of eligible users. Send and CancelRequest
 * both rely on that state. Send validates the form and closes the dialog with the model, while
 * CancelRequest can delete the stored request and close the dialog with no model.
 */
using Comet.Common.Extensions;
using Microsoft.AspNetCore.Components.Forms;
using Comet.DialogSystem;
using Comet.Model.Models.Review;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;
using Comet.Utility;
using Microsoft.AspNetCore.Components.Web;
using Comet.Model.Models.User;
using Comet.Services.Interface;
using Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval;
using Comet.Common.Permissions;

namespace Comet.Shared.Components.ReviewAndApproval.SendForReviewModal;

public class SendForReviewDialogViewModel<TModel> : ViewModelBase where TModel : class
{
    private readonly ILookupUiService lookupUiService;
    private readonly IReviewRestService<TModel> reviewRestService;
    private readonly ICometModalUiService modalService;

    public SendForReviewDialogViewModel(
        ILookupUiService lookupUiService,
        IReviewRestService<TModel> reviewRestService,
        ICometModalUiService modalService,
        ClaimsUtility claimsUtility)
    {
        this.lookupUiService = lookupUiService;
        this.reviewRestService = reviewRestService;
        this.modalService = modalService;
        // Guid.Parse throws if the claim is not a GUID, so the dialog cannot be built without a
        // valid user id.
        currentUserId = Guid.Parse(claimsUtility.UserId);
    }

    /// <summary>
    /// Gives local midnight of the next day. A call at 15:30 returns 00:00 tomorrow, so the
    /// earliest due date is always tomorrow.
    /// </summary>
    public DateTimeOffset MinDate => DateTimeOffset.Now.Date.AddDays(1);

    #region Properties

    private bool isInitialized;

    public bool IsInitialized
    {
        get => isInitialized;
        set => SetValue(ref isInitialized, value);
    }

    private bool isEdit;

    public bool IsEdit
    {
        get => isEdit;
        set => SetValue(ref isEdit, value);
    }

    private string title;

    public string Title
    {
        get => title;
        set => SetValue(ref title, value);
    }

    private Guid currentUserId;

    private List<ModalUserModel> users;

    public List<ModalUserModel> Users
    {
        get => users;
        set => SetValue(ref users, value, raisePropertyChanged: true);
    }

    public EditContext EditContext { get; set; }

    public UpdateReviewModel Model { get; set; }

    #endregion

    private ModalDialogReference dialogReference;

    public async Task InitAsync(
        ModalDialogReference dialogReference,
        bool isApproval,
        Guid entityId,
        PermissionSet approvalPermission,
        PermissionSet reviewPermission,
        Guid? reviewId,
        string inspectionType = null,
        string incidentType = null)
    {
        this.dialogReference = dialogReference;

        // With an id the request is loaded from the server. Without one, a new request is created
        // due tomorrow and flagged as an approval or a review.
        IsEdit = reviewId.HasValue;
        Model = reviewId.HasValue
            ? await reviewRestService.GetReview(reviewId.Value)
            : new UpdateReviewModel { DueDate = MinDate, IsApproval = isApproval };
        // Overwrites the entity id even on a loaded request, so the request is always tied to this
        // dialog's entity.
        Model.EntityId = entityId;

        // Built only after Model is final, so Send validates this exact instance.
        EditContext = new EditContext(Model);

        var users = await lookupUiService.GetFilteredUsers(new GetUsersRequestModel
        {
            InspectionType = inspectionType,
            IncidentType = incidentType,
            Permissions = isApproval ? approvalPermission : reviewPermission
        });
        Users = users;

        // The current user is removed from the candidates unless already assigned to this request.
        // A null ReviewUserIds list, as on a new request, makes the check not true, so the user is
        // filtered out.
        if (Model.ReviewUserIds?.Contains(currentUserId) != true)
            Users = Users.Where(u => u.UserId != currentUserId).ToList();

        Title = isApproval ?
            Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.RequestApproval :
            Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.RequestReview;

        // Set last, so the form appears only once Model, EditContext, Users and Title are all
        // ready.
        IsInitialized = true;
    }

    public void Send()
    {
        // Trimming before validation means both validation and the returned model see the trimmed
        // text. A null value stays null.
        Model.Details = Model.Details?.Trim();

        // If validation fails, the dialog stays open with its validation messages.
        if (!EditContext.Validate())
            return;

        dialogReference.Close(ModalDialogResult.Ok(Model));
    }

    public async Task CancelRequest()
    {
        if (!await modalService.ConfirmOkCancel(
                Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.CancelRequest,
                Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval.CancelRequestQ))
        {
            // Declining the confirmation still closes the dialog, as cancelled, and nothing is
            // deleted.
            dialogReference.Cancel();
            return;
        }

        await reviewRestService.DeleteReview(Model.ReviewId);

        // Returns Ok without a model, unlike Send, so the caller can tell a deletion apart from a
        // submission.
        dialogReference.Close(ModalDialogResult.Ok());
    }
}
