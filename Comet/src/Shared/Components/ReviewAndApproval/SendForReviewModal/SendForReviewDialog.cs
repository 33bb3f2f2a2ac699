/*
 * Shows a modal Syncfusion dialog, built by hand in a render tree, where the user picks reviewers
 * or approvers, a due date and details, then sends, cancels the request or closes. The injected
 * view model holds all state: OnInitializedAsync subscribes to its PropertyChanged so any change
 * re-renders, then passes every parameter to InitAsync. A spinner stands in for the form until the
 * view model reports IsInitialized. Each input writes straight into ViewModel.Model through its
 * ValueChanged callback, while the expressions tie inputs and validation messages to the same
 * fields of ViewModel.EditContext.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.Common.Permissions;
using Comet.DialogSystem;
using Comet.Model.Models.User;
using Comet.Resources.Common;
using Comet.Resources.ReviewAndApproval.SendForReviewDialog;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Spinner;
using CommonResources = Comet.Resources.Common.Common;
using SendForReviewDialogResources = Comet.Resources.ReviewAndApproval.SendForReviewDialog.SendForReviewDialog;

namespace Comet.Shared.Components.ReviewAndApproval.SendForReviewModal;

public partial class SendForReviewDialog<TModel> : ComponentBase where TModel : class
{
    /// <summary>
    /// Only forwarded to InitAsync; the label choice in RenderForm reads
    /// ViewModel.Model.IsApproval, not this parameter.
    /// </summary>
    [Parameter]
    public bool IsApproval { get; set; }
    
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }
    
    [Parameter]
    public Guid EntityId { get; set; }
    
    [Parameter]
    public PermissionSet ApprovalPermission { get; set; }
    
    [Parameter]
    public PermissionSet ReviewPermission { get; set; }
    
    [Parameter]
    public Guid? ReviewId { get; set; }
    
   [Parameter]
    public string InspectionType { get; set; }
        
        [Parameter]
        public string IncidentType { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // The handler is attached before InitAsync runs, so changes raised during initialization
        // already trigger a re-render, and InvokeAsync moves StateHasChanged onto the component's
        // dispatcher whatever thread raises the event.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync(ModalDialogReference, IsApproval, EntityId, ApprovalPermission, ReviewPermission,
            ReviewId, InspectionType, IncidentType);
    }
    
    /// <summary>
    /// Generic over the same TModel as the component, so the container must supply a view model
    /// registered for that type.
    /// </summary>
    [Inject]
    SendForReviewDialogViewModel<TModel> ViewModel { get; set; }

    /// <summary>
    /// Sequence numbers are literal constants, unique across all render methods of this component;
    /// keep each one fixed to its call site when editing, because render-tree diffing matches
    /// frames between renders by them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfDialog>(0);
        builder.AddComponentParameter(1, "IsModal", true);
        builder.AddComponentParameter(2, "Visible", true);
        builder.AddComponentParameter(3, "Width", "800px");
        builder.AddComponentParameter(4, "MinHeight", "300px");
        builder.AddComponentParameter(5, "AllowPrerender", false);
        // With Escape disabled, the dialog is left through its buttons.
        builder.AddComponentParameter(6, "CloseOnEscape", false);
        builder.AddComponentParameter(7, "AllowDragging", true);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)RenderDialogContent);
        builder.CloseComponent();
    }

    private void RenderDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogTemplates>(9);
        builder.AddAttribute(10, "Header", (RenderFragment)(header => header.AddContent(11, ViewModel.Title)));
        builder.AddAttribute(12, "Content", (RenderFragment)RenderContent);
        builder.CloseComponent();

        // The buttons use their own block of sequence numbers, after those of the content methods,
        // so the two never collide.
        builder.OpenComponent<DialogButtons>(73);
        builder.AddAttribute(74, "ChildContent", (RenderFragment)RenderButtons);
        builder.CloseComponent();

        builder.OpenComponent<DialogEvents>(91);
        // Closed fires once the dialog has hidden and forwards to ModalDialogReference.Close,
        // which is separate from the Cancel used by the Close button.
        builder.AddComponentParameter(92, "Closed",
            EventCallback.Factory.Create<CloseEventArgs>(this, ModalDialogReference.Close));
        builder.CloseComponent();
    }

    private void RenderContent(RenderTreeBuilder builder)
    {
        // Until the view model finishes loading, the form is not built at all, so RenderForm never
        // reads an uninitialized Model.
        if (ViewModel.IsInitialized)
        {
            builder.OpenComponent<EditForm>(13);
            builder.AddComponentParameter(14, "EditContext", ViewModel.EditContext);
            // The fragment ignores its context argument and renders RenderForm; the form is bound
            // to the view model's own EditContext, passed explicitly above.
            builder.AddAttribute(15, "ChildContent", (RenderFragment<EditContext>)(context => RenderForm));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<SfSpinner>(68);
        builder.AddComponentParameter(69, "Size", "60");
        builder.AddComponentParameter(70, "Visible", true);
        builder.AddComponentParameter(71, "CssClass", "e-spinner-overlay");
        builder.CloseComponent();
    }

    private void RenderForm(RenderTreeBuilder builder)
    {
        // Each expression is shared by an input's ValueExpression and its ValidationMessage, so
        // both resolve to the same field identifier in the EditContext and validation errors
        // appear under the right input.
        Expression<Func<List<Guid>>> reviewUserIdsExpression = () => ViewModel.Model.ReviewUserIds;
        Expression<Func<DateTimeOffset>> dueDateExpression = () => ViewModel.Model.DueDate;
        Expression<Func<string>> detailsExpression = () => ViewModel.Model.Details;

        // Runs the data annotation rules of ViewModel.Model against the EditContext supplied to
        // the form.
        builder.OpenComponent<DataAnnotationsValidator>(16);
        builder.CloseComponent();

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "container");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "row");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "col-8");
        builder.OpenComponent<SfMultiSelect<List<Guid>, ModalUserModel>>(24);
        builder.AddComponentParameter(25, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(26, "Placeholder",
            (ViewModel.Model.IsApproval ? SendForReviewDialogResources.Approvers : SendForReviewDialogResources.Reviewers) + "*");
        builder.AddComponentParameter(27, "DataSource", ViewModel.Users);
        builder.AddComponentParameter(28, "ShowClearButton", true);
        builder.AddComponentParameter(29, "AllowFiltering", true);
        // The picker stays disabled while Users is null, that is, until the view model has
        // supplied the user list.
        builder.AddComponentParameter(30, "Enabled", ViewModel.Users != null);
        builder.AddComponentParameter(31, "Value", ViewModel.Model.ReviewUserIds);
        builder.AddComponentParameter(32, "ValueChanged",
            EventCallback.Factory.Create<List<Guid>>(this, value => { ViewModel.Model.ReviewUserIds = value; }));
        builder.AddComponentParameter(33, "ValueExpression", reviewUserIdsExpression);
        builder.AddAttribute(34, "ChildContent", (RenderFragment)(fields =>
        {
            fields.OpenComponent<MultiSelectFieldSettings>(35);
            // These strings must match ModalUserModel property names: the list shows
            // FullNameEmailAddress and stores UserId, which fills the List<Guid> value.
            fields.AddComponentParameter(36, "Text", "FullNameEmailAddress");
            fields.AddComponentParameter(37, "Value", "UserId");
            fields.CloseComponent();
        }));
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<List<Guid>>>(39);
        builder.AddComponentParameter(40, "For", reviewUserIdsExpression);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "col-4");
        builder.OpenComponent<SfDatePicker<DateTimeOffset>>(44);
        // MinDate is converted with .DateTime, which keeps its clock time but drops its offset,
        // before it becomes the earliest selectable date.
        builder.AddComponentParameter(45, "Min", ViewModel.MinDate.DateTime);
        // Typing is disabled, so a date can only come from the calendar popup and is always at or
        // after Min.
        builder.AddComponentParameter(46, "AllowEdit", false);
        builder.AddComponentParameter(47, "Format", FormatConstants.DateFormat);
        builder.AddComponentParameter(48, "Placeholder", SendForReviewDialogResources.SelectDueDate + "*");
        builder.AddComponentParameter(49, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(50, "Value", ViewModel.Model.DueDate);
        builder.AddComponentParameter(51, "ValueChanged",
            EventCallback.Factory.Create<DateTimeOffset>(this, value => { ViewModel.Model.DueDate = value; }));
        builder.AddComponentParameter(52, "ValueExpression", dueDateExpression);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(54, "div");
        builder.AddAttribute(55, "class", "row");

        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "col");
        builder.OpenComponent<SfTextBox>(58);
        // A multiline text box; its value flows into Model.Details the same way as the other
        // inputs.
        builder.AddComponentParameter(59, "Multiline", true);
        builder.AddComponentParameter(60, "Placeholder", CommonResources.Details + "*");
        builder.AddComponentParameter(61, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(62, "Value", ViewModel.Model.Details);
        builder.AddComponentParameter(63, "ValueChanged",
            EventCallback.Factory.Create<string>(this, value => { ViewModel.Model.Details = value; }));
        builder.AddComponentParameter(64, "ValueExpression", detailsExpression);
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(66);
        builder.AddComponentParameter(67, "For", detailsExpression);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderButtons(RenderTreeBuilder builder)
    {
        // Cancelling an existing request is offered only when the view model is editing one; the
        // absolute style pins this red button to the left, apart from the other two.
        if (ViewModel.IsEdit)
        {
            builder.OpenComponent<DialogButton>(75);
            builder.AddComponentParameter(76, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelRequest));
            builder.AddComponentParameter(77, "IsPrimary", false);
            builder.AddComponentParameter(78, "CssClass", "e-danger");
            builder.AddComponentParameter(79, "style", "position: absolute; left: 25px;");
            builder.AddComponentParameter(80, "Content", SendForReviewDialogResources.CancelRequest);
            builder.CloseComponent();
        }

        builder.OpenComponent<DialogButton>(81);
        // Close dismisses through ModalDialogReference.Cancel, not through the view model.
        builder.AddComponentParameter(82, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Cancel));
        builder.AddComponentParameter(83, "IsPrimary", false);
        builder.AddComponentParameter(84, "Content", CommonResources.Close);
        builder.CloseComponent();

        builder.OpenComponent<DialogButton>(86);
        // All submission work lives in ViewModel.Send; this component only wires the click to it.
        builder.AddComponentParameter(87, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Send));
        builder.AddComponentParameter(88, "IsPrimary", true);
        builder.AddComponentParameter(89, "Content", SendForReviewDialogResources.Send);
        builder.CloseComponent();
    }
}
