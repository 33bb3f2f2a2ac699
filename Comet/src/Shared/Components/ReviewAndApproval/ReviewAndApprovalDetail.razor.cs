/*
 * Renders the detail page of a review or approval request for any model type, building the Blazor
 * render tree in code rather than in markup. On first initialisation the component passes all its
 * parameters to an injected view model once and re-renders whenever that view model raises
 * PropertyChanged. Until the view model reports it is initialised, only a spinner is drawn. After
 * that a card is drawn with a header (back, edit and the caller's action slots) and a body
 * (request summary, comment panel, approve or reject panel and the comment history). The view
 * model holds all the state: the review, the typed comment, the comment being edited and the
 * status. The component reads that state and sends every click and every keystroke back to view
 * model methods.
 */
using Comet.Common;
using Comet.Common.Attributes;
using Comet.Common.Permissions;
using Comet.Model;
using Comet.Model.Models.Review;
using HtmlAgilityPack;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using System.Linq.Expressions;
using Syncfusion.Blazor.Gantt;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Charts;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Buttons;
using Microsoft.Extensions.Logging;
using Comet.Common.Constants;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Spinner;
using CommonResources = Comet.Resources.Common.Common;
using ReviewResources = Comet.Resources.ReviewAndApproval.ReviewAndApproval;
using DetailResources = Comet.Resources.ReviewAndApproval.ReviewAndApprovalDetail.ReviewAndApprovalDetail;

namespace Comet.Shared.Components.ReviewAndApproval
{
    [HasAssuredPermissions]
    [Layout(typeof(AuditLayout))]
    public class ReviewAndApprovalDetail<TModel> : ComponentBase where TModel : class
    {
        /// <summary>
        /// Inserted through AddMarkupContent, so the HTML is written raw rather than escaped as
        /// text; it marks the start of every history entry.
        /// </summary>
        private const string BulletMarkup = "<strong style=\"color: #DF6D2E; font-size: 22px;\">&#x2022;</strong>";

        /// <summary>
        /// Drawn in the header only while ViewModel.Complete is false, after the edit button.
        /// </summary>
        [Parameter] public RenderFragment DraftActions { get; set; }
        /// <summary>
        /// Drawn in the header only while ViewModel.Complete is true, in place of the edit button
        /// and DraftActions.
        /// </summary>
        [Parameter] public RenderFragment CompleteActions { get; set; }
        /// <summary>
        /// Stays Guid.Empty unless the parent sets it; it is passed to Init unchanged.
        /// </summary>
        [Parameter] public Guid ReviewId { get; set; } = default;
        [Parameter] public bool ReviewRequired { get; set; }
        [Parameter] public bool ApprovalRequired { get; set; }
        [Parameter] public bool IsEdit { get; set; }
        [Parameter] public bool CanReview { get; set; }
        [Parameter] public bool Complete { get; set; }
        [Parameter] public Guid EntityId { get; set; }
        [Parameter] public PermissionSet ApprovalPermission { get; set; }
        [Parameter] public PermissionSet ReviewPermission { get; set; }
        [Parameter] public PermissionSet ModuleAdminPermission { get; set; }
        [Parameter] public string InspectionType { get; set; }
        [Parameter] public string IncidentType { get; set; }
        [Parameter] public string NavigationPrefix { get; set; }
        [Parameter] public EventCallback ReloadEntity { get; set; }
        /// <summary>
        /// Handed to the view model in Init; this component never calls it itself.
        /// </summary>
        [Parameter] public Func<bool, Task<List<string>>> CheckRequirements { get; set; }
        [Parameter] public bool IsCometLite { get; set; }
        /// <summary>
        /// Holds every value the render methods read, so what appears on screen depends entirely on
        /// its state after Init.
        /// </summary>
        [Inject] private ReviewAndApprovalDetailViewModel<TModel> ViewModel { get; set; }
        /// <summary>
        /// Parameters are read only here, so values the parent changes later are not passed on to
        /// the view model by this component.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync moves the re-render onto the renderer's context, since the view model
            // may raise PropertyChanged from an async continuation.
            ViewModel.PropertyChanged += delegate { InvokeAsync(StateHasChanged); };
            // Arguments are positional, so their order must match Init's parameter list exactly;
            // adding or swapping one here without changing Init sends values to the wrong
            // parameters.
            await ViewModel.Init(EntityId,
                ReviewId,
                ReviewRequired,
                ApprovalRequired,
                IsEdit,
                CanReview,
                Complete,
                ApprovalPermission,
                ReviewPermission,
                ModuleAdminPermission,
                InspectionType,
                IncidentType,
                NavigationPrefix,
                ReloadEntity,
                CheckRequirements,
                IsCometLite);
        }

        /// <summary>
        /// Sequence numbers are fixed per call site so that Blazor's diff can pair frames between
        /// renders; they must not be computed or reused within one builder scope.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning before the card is built means nothing below reads ViewModel.Review until
            // Init has finished.
            if (!ViewModel.IsInitialised)
            {
                builder.OpenComponent<SfSpinner>(0);
                builder.AddAttribute(1, "Size", "60");
                builder.AddAttribute(2, "Visible", true);
                builder.AddAttribute(3, "CssClass", "e-spinner-overlay");
                builder.CloseComponent();
                return;
            }

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "mt-4");
            builder.AddAttribute(6, "style", "height: calc(100vh - 350px);");
            builder.OpenComponent<SfCard>(7);
            // The nested fragment gets its own builder, so its sequence numbers can start again at
            // 0 without clashing with the outer ones.
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(0);
                cardBuilder.AddAttribute(1, "ChildContent", (RenderFragment)RenderHeader);
                cardBuilder.CloseComponent();
                cardBuilder.OpenComponent<CardContent>(2);
                cardBuilder.AddAttribute(3, "ChildContent", (RenderFragment)RenderContent);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Lays out, from left to right, a back button bound to ViewModel.GoBack, the title, and
        /// then either the completed actions or the edit button followed by the draft actions.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfButton>(0);
            builder.AddAttribute(1, "CssClass", "color-primary e-link mr-2");
            builder.AddAttribute(2, "IconCss", "far fa-arrow-circle-left");
            builder.AddAttribute(3, "IconPosition", Syncfusion.Blazor.Buttons.IconPosition.Left);
            builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.GoBack));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, CommonResources.Back)));
            builder.CloseComponent();

            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "class", "e-card-header-title");
            builder.AddAttribute(8, "style", "flex: 1");
            builder.AddContent(9, ViewModel.Title);
            builder.CloseElement();

            if (ViewModel.Complete)
            {
                builder.AddContent(10, CompleteActions);
            }
            else
            {
                // Inside this else branch ViewModel.Complete is already false, so only IsEdit
                // decides the branch: without edit rights the button is drawn disabled, wrapped in
                // a tooltip whose text comes from EditTooltipContent.
                if (ViewModel.Complete || !ViewModel.IsEdit)
                {
                    builder.OpenComponent<SfTooltip>(11);
                    builder.AddAttribute(12, "Content", ViewModel.EditTooltipContent());
                    builder.AddAttribute(13, "ChildContent", (RenderFragment)(tooltip =>
                    {
                        tooltip.OpenComponent<SfButton>(0);
                        tooltip.AddAttribute(1, "CssClass", "mr-2");
                        tooltip.AddAttribute(2, "Disabled", true);
                        tooltip.AddAttribute(3, "IsPrimary", true);
                        tooltip.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.EditReview));
                        tooltip.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, CommonResources.Edit)));
                        tooltip.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
                else
                {
                    // With edit rights the same button is drawn enabled and without a tooltip, and
                    // it calls ViewModel.EditReview.
                    builder.OpenComponent<SfButton>(14);
                    builder.AddAttribute(15, "CssClass", "mr-2");
                    builder.AddAttribute(16, "IsPrimary", true);
                    builder.AddAttribute(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.EditReview));
                    builder.AddAttribute(18, "ChildContent", (RenderFragment)(content => content.AddContent(0, CommonResources.Edit)));
                    builder.CloseComponent();
                }
                // Placed after both edit button variants, so the caller's draft actions always
                // come after Edit.
                builder.AddContent(19, DraftActions);
            }
        }

        /// <summary>
        /// Draws, in order, the summary row, the read-only request details, the optional comment
        /// panel, the optional approve or reject panel and the history. The review is read once
        /// from the view model at the start.
        /// </summary>
        private void RenderContent(RenderTreeBuilder builder)
        {
            var review = ViewModel.Review;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-fluid mb-3");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row mb-1");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-3");
            builder.OpenElement(6, "div");
            builder.OpenElement(7, "strong");
            builder.AddContent(8, DetailResources.From + ":");
            builder.CloseElement();
            builder.AddMarkupContent(9, " ");
            builder.OpenElement(10, "span");
            builder.AddContent(11, review.CreatedByUser.Fullname);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(12, "div");
            builder.OpenElement(13, "strong");
            builder.AddContent(14, DetailResources.To + ":");
            builder.CloseElement();
            builder.AddMarkupContent(15, " ");
            builder.OpenElement(16, "span");
            // Joins reviewer names with ", ". For example, reviewers Ann and Bob give "Ann, Bob",
            // and an empty list leaves the span empty.
            builder.AddContent(17, string.Join(", ", review.ReviewUsers.Select(u => u.Fullname)));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "col-3");
            builder.OpenElement(20, "strong");
            builder.AddContent(21, ReviewResources.DateSent + ":");
            builder.CloseElement();
            builder.AddMarkupContent(22, " ");
            builder.OpenElement(23, "span");
            builder.AddContent(24, FormatDate(review.CreatedAt));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "col-3");
            builder.OpenElement(27, "strong");
            // The label depends on the kind of request. For an approval it reads as the Approval
            // resource, a space, the DueDate resource and a colon.
            builder.AddContent(28, (review.IsApproval ? ReviewResources.Approval : ReviewResources.Review) + " " + CommonResources.DueDate + ":");
            builder.CloseElement();
            builder.AddMarkupContent(29, " ");
            builder.OpenElement(30, "span");
            builder.AddContent(31, FormatDate(review.DueDate));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "col-3 text-right");
            builder.OpenElement(34, "strong");
            builder.AddContent(35, DetailResources.CurrentStatus);
            builder.CloseElement();
            builder.AddMarkupContent(36, " ");
            builder.OpenElement(37, "span");
            builder.AddAttribute(38, "class", "badge");
            // Both the colour and the label come from ViewModel.Status rather than from a field on
            // the review, so the badge follows the view model's current status. The status value
            // must be a valid key for the Colors indexer.
            builder.AddAttribute(39, "style", $"background-color: {ReviewStatusConstant.Colors[ViewModel.Status]}; margin-left: 10px; color: white");
            // IsApproval is passed along so the status text can differ between approvals and
            // reviews.
            builder.AddContent(40, ReviewStatusConstant.GetDescription(ViewModel.Status, review.IsApproval));
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "row");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "col");
            builder.OpenElement(45, "strong");
            builder.AddContent(46, DetailResources.RequestDetails);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "row");
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "col");
            // The box is read-only, so the ValueChanged and ValueExpression pair only satisfies
            // the bound-component pattern. No user typing reaches Review.Details through it.
            builder.OpenComponent<SfTextBox>(51);
            builder.AddAttribute(52, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Never);
            builder.AddAttribute(53, "Multiline", true);
            builder.AddAttribute(54, "Readonly", true);
            builder.AddAttribute(55, "Value", review.Details);
            builder.AddAttribute(56, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.Review.Details = value));
            builder.AddAttribute(57, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Review.Details));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // The comment panel appears only when the view model allows commenting.
            if (ViewModel.CanComment())
            {
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "container-fluid");
                // The helper wraps its output in a region at sequence 60, so its own numbers 0 to
                // 6 do not clash with the numbers used here.
                RenderSectionTitle(builder, 60, DetailResources.Comment);
                RenderCommentInput(builder, 61);
                builder.OpenElement(62, "div");
                builder.AddAttribute(63, "class", "row");
                builder.OpenElement(64, "div");
                builder.AddAttribute(65, "class", "col text-right");
                builder.OpenComponent<SfButton>(66);
                builder.AddAttribute(67, "CssClass", "e-primary");
                // Stays disabled until CommentUpdated has stored non-empty text in
                // ViewModel.Comment, which also means this render was triggered by a
                // PropertyChanged after typing.
                builder.AddAttribute(68, "Disabled", string.IsNullOrEmpty(ViewModel.Comment));
                builder.AddAttribute(69, "IconPosition", Syncfusion.Blazor.Buttons.IconPosition.Right);
                builder.AddAttribute(70, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.AddComment));
                builder.AddAttribute(71, "ChildContent", (RenderFragment)(content => content.AddContent(0, DetailResources.AddComment)));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The approve or reject panel has its own input box, but that box also writes to
            // ViewModel.Comment. If both panels are shown, typing in either one enables the
            // buttons in both.
            if (ViewModel.CanApproveReject())
            {
                builder.OpenElement(72, "div");
                builder.AddAttribute(73, "class", "container-fluid");
                // ApproveText supplies both this question heading and the label of the confirm
                // button below.
                RenderSectionTitle(builder, 74, ViewModel.ApproveText + " ?");
                RenderCommentInput(builder, 75);
                builder.OpenElement(76, "div");
                builder.AddAttribute(77, "class", "row");
                builder.OpenElement(78, "div");
                builder.AddAttribute(79, "class", "col text-right");
                builder.OpenComponent<SfButton>(80);
                builder.AddAttribute(81, "CssClass", "e-danger");
                // Requesting changes needs a comment, just like approving does, so both buttons
                // follow the same emptiness check.
                builder.AddAttribute(82, "Disabled", string.IsNullOrEmpty(ViewModel.Comment));
                builder.AddAttribute(83, "IconCss", "far fa-times-circle");
                builder.AddAttribute(84, "IconPosition", Syncfusion.Blazor.Buttons.IconPosition.Right);
                builder.AddAttribute(85, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Reject));
                builder.AddAttribute(86, "ChildContent", (RenderFragment)(content => content.AddContent(0, DetailResources.RequestChanges)));
                builder.CloseComponent();
                builder.AddMarkupContent(87, " ");
                builder.OpenComponent<SfButton>(88);
                builder.AddAttribute(89, "CssClass", "e-success");
                builder.AddAttribute(90, "Disabled", string.IsNullOrEmpty(ViewModel.Comment));
                builder.AddAttribute(91, "IconCss", "far fa-check-circle");
                builder.AddAttribute(92, "IconPosition", Syncfusion.Blazor.Buttons.IconPosition.Right);
                builder.AddAttribute(93, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Approve));
                builder.AddAttribute(94, "ChildContent", (RenderFragment)(content => content.AddContent(0, ViewModel.ApproveText)));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // The history lists every stored comment first and then one closing line for the
            // original request.
            if (review != null)
            {
                builder.OpenElement(95, "div");
                builder.AddAttribute(96, "class", "container-fluid");
                RenderSectionTitle(builder, 97, DetailResources.History);
                // Each comment is added as its own fragment at the same sequence 98, which gives
                // each entry a separate frame scope for RenderHistoryComment's numbers 0 to 60.
                foreach (var comment in review.Comments)
                {
                    builder.AddContent(98, (RenderFragment)(commentBuilder => RenderHistoryComment(commentBuilder, comment)));
                }
                // The closing entry names the request's creator, uses GetReviewText for the
                // wording and shows the creation date, styled the same way as a comment line.
                builder.OpenElement(99, "div");
                builder.AddAttribute(100, "class", "mb-2 row");
                builder.OpenElement(101, "div");
                builder.AddAttribute(102, "class", "col-12");
                builder.AddMarkupContent(103, BulletMarkup + " ");
                builder.OpenElement(104, "strong");
                builder.AddContent(105, review.CreatedByUser.Fullname);
                builder.CloseElement();
                builder.AddMarkupContent(106, " ");
                builder.AddContent(107, ViewModel.GetReviewText());
                builder.AddMarkupContent(108, " ");
                builder.OpenElement(109, "span");
                builder.AddAttribute(110, "style", "color: #DF6D2E; font-weight: bold; font-style: italic;");
                builder.AddMarkupContent(111, "&#x2022; ");
                builder.AddContent(112, FormatDate(review.CreatedAt));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Opening a region at the caller's sequence makes the inner numbers local to that region,
        /// so the helper can be called several times from one builder.
        /// </summary>
        private void RenderSectionTitle(RenderTreeBuilder builder, int sequence, string title)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-3 row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");
            builder.OpenElement(4, "strong");
            builder.AddAttribute(5, "style", "font-size: 20px;");
            builder.AddContent(6, title);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The text box is given no Value. Its text lives only in the browser, and each keystroke
        /// is passed to ViewModel.CommentUpdated through OnInput, so the view model's Comment
        /// follows the typing but never sets what the box shows.
        /// </summary>
        private void RenderCommentInput(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col mb-1");
            builder.OpenComponent<SfTextBox>(4);
            builder.AddAttribute(5, "OnInput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ViewModel.CommentUpdated(e)));
            builder.AddAttribute(6, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Never);
            builder.AddAttribute(7, "Multiline", true);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Draws one history entry: a header row with author, text from GetCommentText, date, an
        /// optional Modified marker, an optional Edit link and a status badge, followed by the
        /// comment body. The body is read-only, or editable when this comment is the one being
        /// edited.
        /// </summary>
        private void RenderHistoryComment(RenderTreeBuilder builder, ReviewCommentModel comment)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-2 row");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-10");
            builder.AddMarkupContent(4, BulletMarkup + " ");
            builder.OpenElement(5, "strong");
            builder.AddContent(6, comment.User.Fullname);
            builder.CloseElement();
            builder.AddMarkupContent(7, " ");
            builder.AddContent(8, ViewModel.GetCommentText(comment));
            builder.AddMarkupContent(9, " ");
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "style", "color: #DF6D2E; font-weight: bold; font-style: italic;");
            builder.AddMarkupContent(12, "&#x2022; ");
            // The date shown is UpdatedAt, so an edited comment shows the time of its last change
            // rather than when it was first written.
            builder.AddContent(13, FormatDate(comment.UpdatedAt));
            builder.CloseElement();
            // The Modified marker is drawn only when the view model's Edited check returns true
            // for this comment.
            if (ViewModel.Edited(comment))
            {
                builder.OpenElement(14, "span");
                builder.AddAttribute(15, "style", "color: #DF6D2E; font-style: italic; margin-left: 3px;");
                builder.AddMarkupContent(16, " &#x2022; ");
                builder.AddContent(17, DetailResources.Modified);
                builder.CloseElement();
            }
            // The Edit link is drawn only when CanEditComment allows it; clicking it calls SetEdit
            // with this comment.
            if (ViewModel.CanEditComment(comment))
            {
                builder.AddMarkupContent(18, "<span style=\"color: #DF6D2E; font-weight: bold; font-style: italic; margin-left: 3px;\">&#x2022;</span> ");
                builder.OpenComponent<SfButton>(19);
                builder.AddAttribute(20, "CssClass", "color-primary e-link pl-0");
                builder.AddAttribute(21, "IconCss", "fal fa-comment-edit");
                builder.AddAttribute(22, "IconPosition", Syncfusion.Blazor.Buttons.IconPosition.Left);
                // The lambda captures this iteration's comment, so each Edit link targets its own
                // entry.
                builder.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => ViewModel.SetEdit(comment)));
                builder.AddAttribute(24, "ChildContent", (RenderFragment)(content => content.AddContent(0, CommonResources.Edit)));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "col-2 text-right");
            builder.OpenElement(27, "span");
            builder.AddAttribute(28, "class", "badge");
            builder.AddAttribute(29, "style", $"background-color: {ReviewStatusConstant.Colors[comment.Status]}; color: white");
            // The badge colour and label come from the comment's own status, while IsApproval is
            // taken from the review the comment belongs to.
            builder.AddContent(30, ReviewStatusConstant.GetDescription(comment.Status, ViewModel.Review.IsApproval));
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // Only the comment whose id equals EditCommentId switches to the editable box and gets
            // the Update and Cancel buttons; every other entry stays read-only.
            var isBeingEdited = ViewModel.EditCommentId == comment.ReviewCommentId;

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "row ");
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "col");
            if (!isBeingEdited)
            {
                builder.OpenComponent<SfTextBox>(35);
                builder.AddAttribute(36, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Never);
                builder.AddAttribute(37, "Multiline", true);
                builder.AddAttribute(38, "Readonly", true);
                builder.AddAttribute(39, "Value", comment.Comment);
                builder.AddAttribute(40, "ValueChanged", EventCallback.Factory.Create<string>(this, value => comment.Comment = value));
                builder.AddAttribute(41, "ValueExpression", (Expression<Func<string>>)(() => comment.Comment));
                builder.CloseComponent();
            }
            else
            {
                // The box starts from ViewModel.EditComment and passes every keystroke to
                // EditCommentUpdated. It has no ValueChanged, so the comment model itself is not
                // changed here; that is left to UpdateComment.
                builder.OpenComponent<SfTextBox>(42);
                builder.AddAttribute(43, "Value", ViewModel.EditComment);
                builder.AddAttribute(44, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Never);
                builder.AddAttribute(45, "OnInput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ViewModel.EditCommentUpdated(e)));
                builder.AddAttribute(46, "Multiline", true);
                builder.AddAttribute(47, "Readonly", false);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            // The Update button stays disabled while EditComment is empty. Cancel calls
            // CancelEdit, which leaves the saved comment text unchanged.
            if (isBeingEdited)
            {
                builder.OpenElement(48, "div");
                builder.AddAttribute(49, "class", "row");
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "col text-right mt-1");
                builder.OpenComponent<SfButton>(52);
                builder.AddAttribute(53, "CssClass", "e-primary");
                builder.AddAttribute(54, "Disabled", string.IsNullOrEmpty(ViewModel.EditComment));
                builder.AddAttribute(55, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.UpdateComment));
                builder.AddAttribute(56, "ChildContent", (RenderFragment)(content => content.AddContent(0, CommonResources.Update)));
                builder.CloseComponent();
                builder.AddMarkupContent(57, " ");
                builder.OpenComponent<SfButton>(58);
                builder.AddAttribute(59, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelEdit));
                builder.AddAttribute(60, "ChildContent", (RenderFragment)(content => content.AddContent(0, CommonResources.Cancel)));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Converts the value to the local time zone of the process running the component and then
        /// formats it with the shared date format. For example, 10:00 at +00:00 becomes 12:00 when
        /// the local zone is +02:00.
        /// </summary>
        private static string FormatDate(DateTimeOffset value)
        {
            return value.ToLocalTime().ToString(FormatConstants.DateFormat);
        }
    }
}
