/*
 * Renders the admin settings page as a hand-built Blazor render tree, binding Syncfusion inputs to
 * an injected view model that holds all values, flags and handlers. On initialization it
 * subscribes to the view model's PropertyChanged so any change re-renders the page, then awaits
 * InitAsync. Nothing is drawn until the view model reports that configuration and PDF settings are
 * loaded. The page then shows two cards: a validated form of check boxes, notification schedule
 * pickers, an optional login message box and cancel/save buttons, and a list of template uploaders
 * whose set depends on view model flags. Repeated fragments are wrapped in regions so each helper
 * numbers its frames from zero.
 */
namespace Comet.Application.Administration.Settings;

using Comet.Common;
using Comet.Shared;
using Comet.Shared.Components.Uploader;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CometUploader = Comet.Shared.Components.Uploader.CometUploader.CometUploader;
using CommonResources = Comet.Resources.Common.Common;
using SettingsResources = Comet.Resources.Admin.Settings.Settings;

/// <summary> The settings page. </summary>
[Route("/admin/settings")]
[HasAdminPermissions]
[Layout(typeof(AdminLayout))]
public class Settings : ComponentBase, IDisposable
{
    /// <summary> The markup of the information icon shown inside the tooltips. </summary>
    private const string InfoIconMarkup = "<i class=\"fas fa-info-circle info-icon mr-2\"></i>";

    /// <summary> The view model. </summary>
    /// <value> The view model. </value>
    [Inject]
    private SettingsViewModel ViewModel { get; set; }

    /// <summary> Disposes the view model. </summary>
    public void Dispose()
    {
        // The page disposes the injected view model itself, so the view model's lifetime ends when
        // this component is removed from the render tree.
        ViewModel.Dispose();
    }

    /// <summary> Subscribes to view model changes and initialises the view model. </summary>
    /// <returns> A task. </returns>
    protected override async Task OnInitializedAsync()
    {
        // InvokeAsync runs StateHasChanged on the renderer's dispatcher whatever thread raises the
        // event. The subscription is made before InitAsync so that changes raised while
        // initializing, such as the loaded flag turning true, also trigger a render.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        // Blazor renders once when this task first yields and again when it completes.
        // BuildRenderTree can therefore run before loading finishes, which is why it checks the
        // loaded flag.
        await ViewModel.InitAsync();
    }

    /// <summary> Renders the settings card and the template upload card. </summary>
    /// <param name="builder"> The render tree builder. </param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // While loading is incomplete the tree stays empty. This keeps the form from reading view
        // model values or an EditContext that are not yet set, and the render that follows the
        // PropertyChanged event fills the page.
        if (!ViewModel.ConfigAndPdfSettingsLoaded)
        {
            return;
        }

        // Sequence numbers are fixed literals so the diffing algorithm can match frames between
        // renders. The spacer markup takes 2 between the two cards' numbers.
        builder.OpenComponent<SfCard>(0);
        // The method group becomes the card's ChildContent delegate. It runs with its own builder
        // scope, so BuildSettingsCard starts its numbering again at 0.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildSettingsCard);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "<div class=\"mt-2\"></div>");
        builder.OpenComponent<SfCard>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildTemplatesCard);
        builder.CloseComponent();
    }

    /// <summary> Renders a tooltip holding the information icon. </summary>
    /// <param name="builder"> The render tree builder. </param>
    /// <param name="sequence"> The sequence number of the region. </param>
    /// <param name="content"> The tooltip text. </param>
    private static void BuildInfoTooltip(RenderTreeBuilder builder, int sequence, string content)
    {
        // The region gives the tooltip a private sequence space, so its inner numbers 0 to 2
        // cannot clash with the caller's. The caller's number only places the region. The method
        // is static because it uses only its arguments and the icon constant.
        builder.OpenRegion(sequence);
        builder.OpenComponent<SfTooltip>(0);
        builder.AddComponentParameter(1, "Content", content);
        // The icon is added as raw markup, so the constant's HTML is emitted as is rather than
        // escaped as text.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(iconBuilder => iconBuilder.AddMarkupContent(0, InfoIconMarkup)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary> Renders the header and the content of the settings card. </summary>
    /// <param name="builder"> The render tree builder. </param>
    private void BuildSettingsCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardHeader>(0);
        builder.AddComponentParameter(1, "Title", SettingsResources.SettingsCardHeaderLabel);
        // The header's child content holds only the audit log button. The title comes from the
        // resources.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(headerBuilder =>
        {
            headerBuilder.OpenComponent<SfButton>(0);
            headerBuilder.AddComponentParameter(1, "IsPrimary", true);
            // Passing this as the receiver makes the component re-render after the view model's
            // handler runs, so any state the modal changes is reflected.
            headerBuilder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OpenSystemSettingsAuditLogModal));
            headerBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, SettingsResources.AuditLogButtonContent)));
            headerBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        // Sequence 3 follows the 0 to 2 used by the header frames above.
        builder.OpenComponent<CardContent>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildSettingsForm);
        builder.CloseComponent();
    }

    /// <summary> Renders the settings edit form. </summary>
    /// <param name="builder"> The render tree builder. </param>
    private void BuildSettingsForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        // The form gets the view model's EditContext instead of a Model, since EditForm accepts
        // only one of the two. The validator and ValidationMessage below attach to this context.
        builder.AddComponentParameter(1, "EditContext", ViewModel.EditContext);
        // The context argument is ignored. The lambda returns the BuildSettingsFields method group
        // as the fragment for the form's body.
        builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => BuildSettingsFields));
        builder.CloseComponent();
    }

    /// <summary> Renders the fields and buttons of the settings form. </summary>
    /// <param name="builder"> The render tree builder. </param>
    private void BuildSettingsFields(RenderTreeBuilder builder)
    {
        // The validator picks up the EditContext cascaded by EditForm, so it must be rendered
        // inside the form to validate the data annotations of that context's model.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "row");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "col-md-12");

        // Each check box gets one sequence number (5 to 16) as its region. The value, setter and
        // expression passed together reproduce what @bind-Checked would generate. Only this call
        // passes an extra change handler.
        BuildCheckBox(builder, 5, SettingsResources.InvestigationApprovalTooltip, SettingsResources.InvestigationApprovalLabel,
            ViewModel.InvestigationApproval, value => ViewModel.InvestigationApproval = value, () => ViewModel.InvestigationApproval,
            valueChange: ViewModel.OnInvestigationApprovalChanged);
        // Only this check box passes a disabled flag. Every other call leaves it null, so their
        // Disabled parameter is never set.
        BuildCheckBox(builder, 6, SettingsResources.InvestigationReviewTooltip, SettingsResources.InvestigationReviewLabel,
            ViewModel.InvestigationReview, value => ViewModel.InvestigationReview = value, () => ViewModel.InvestigationReview,
            disabled: ViewModel.DisableInvestigationReviewCheckbox);
        BuildCheckBox(builder, 7, SettingsResources.MandatorySidTileReviewTooltip, SettingsResources.MandatorySidTileReviewLabel,
            ViewModel.MandatorySidTileReview, value => ViewModel.MandatorySidTileReview = value, () => ViewModel.MandatorySidTileReview);
        BuildCheckBox(builder, 8, SettingsResources.MandatoryCometFactorEvidenceReviewTooltip, SettingsResources.MandatoryCometFactorEvidenceReviewLabel,
            ViewModel.MandatoryCometFactorEvidenceReview, value => ViewModel.MandatoryCometFactorEvidenceReview = value, () => ViewModel.MandatoryCometFactorEvidenceReview);
        BuildCheckBox(builder, 9, SettingsResources.ThirdPartyCometFactorOptOutTooltip, SettingsResources.ThirdPartyCometFactorOptOutLabel,
            ViewModel.ThirdPartyCometFactorOptOut, value => ViewModel.ThirdPartyCometFactorOptOut = value, () => ViewModel.ThirdPartyCometFactorOptOut);
        BuildCheckBox(builder, 10, SettingsResources.UniqueAssignmentOfBarriersAndChangesTooltip, SettingsResources.UniqueAssignmentOfBarriersAndChangesLabel,
            ViewModel.UniqueAssignmentOfBarriersAndChanges, value => ViewModel.UniqueAssignmentOfBarriersAndChanges = value, () => ViewModel.UniqueAssignmentOfBarriersAndChanges);
        BuildCheckBox(builder, 11, SettingsResources.AssignGroupUsersToInvestigationsOnCreationTooltip, SettingsResources.AssignGroupUsersToInvestigationsOnCreationLabel,
            ViewModel.AddGroupUsers, value => ViewModel.AddGroupUsers = value, () => ViewModel.AddGroupUsers);
        BuildCheckBox(builder, 12, SettingsResources.LoginNotificationMessageTooltip, SettingsResources.LoginNotificationMessageCheckboxLabel,
            ViewModel.LoginNotificationEnabled, value => ViewModel.LoginNotificationEnabled = value, () => ViewModel.LoginNotificationEnabled);
        BuildCheckBox(builder, 13, SettingsResources.SystemAdminLegallyPrivilegedAccessTooltip, SettingsResources.SystemAdminLegallyPrivilegedAccessLabel,
            ViewModel.SystemAdminAccessToLp, value => ViewModel.SystemAdminAccessToLp = value, () => ViewModel.SystemAdminAccessToLp);
        BuildCheckBox(builder, 14, SettingsResources.EnableCaseApprovalWorkflowTooltip, SettingsResources.EnableCaseApprovalWorkflowLabel,
            ViewModel.CaseApproval, value => ViewModel.CaseApproval = value, () => ViewModel.CaseApproval);
        BuildCheckBox(builder, 15, SettingsResources.MandatoryBarrierEvaluationTooltip, SettingsResources.MandatoryBarrierEvaluationLabel,
            ViewModel.MandatoryBarrierEvaluation, value => ViewModel.MandatoryBarrierEvaluation = value, () => ViewModel.MandatoryBarrierEvaluation);
        // This flag also drives the Enabled state of the day dropdown and time picker and the send
        // button's Disabled state below. Toggling it therefore re-renders those controls enabled
        // or disabled.
        BuildCheckBox(builder, 16, SettingsResources.ActionNotificationsTooltip, SettingsResources.ActionNotificationsLabel,
            ViewModel.ActionNotificationsEnabled, value => ViewModel.ActionNotificationsEnabled = value, () => ViewModel.ActionNotificationsEnabled);

        // Numbering resumes at 17 after the check box regions took 5 to 16.
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "ddl-container");
        builder.AddContent(19, SettingsResources.WeeklyNotificationDayLabel);
        // The value type is a nullable DayOfWeek, so no selected day is representable and the
        // placeholder shows. Items are DropDownItem<DayOfWeek>.
        builder.OpenComponent<SfDropDownList<DayOfWeek?, DropDownItem<DayOfWeek>>>(20);
        builder.AddComponentParameter(21, "Enabled", ViewModel.ActionNotificationsEnabled);
        builder.AddComponentParameter(22, "Placeholder", SettingsResources.WeeklyNotificationDayDropdownPlaceholder);
        builder.AddComponentParameter(23, "DataSource", (IEnumerable<DropDownItem<DayOfWeek>>)ViewModel.Days);
        builder.AddComponentParameter(24, "Width", "250");
        builder.AddComponentParameter(25, "Value", ViewModel.ActionNotificationWeeklyScheduleDay);
        // ValueChanged writes straight into the view model. ValueExpression on the next line
        // identifies that property as the bound field, as @bind-Value would.
        builder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<DayOfWeek?>(this, value => ViewModel.ActionNotificationWeeklyScheduleDay = value));
        builder.AddComponentParameter(27, "ValueExpression", (Expression<Func<DayOfWeek?>>)(() => ViewModel.ActionNotificationWeeklyScheduleDay));
        builder.AddAttribute(28, "ChildContent", (RenderFragment)(fieldsBuilder =>
        {
            // These settings map the DropDownItem properties named Value and Text to the list's
            // stored value and displayed text.
            fieldsBuilder.OpenComponent<DropDownListFieldSettings>(0);
            fieldsBuilder.AddComponentParameter(1, "Value", "Value");
            fieldsBuilder.AddComponentParameter(2, "Text", "Text");
            fieldsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        // This closes the first ddl-container div together with the dropdown.
        builder.CloseElement();

        // This container stays open until after the optional send button, so the button renders
        // inside it below the time picker.
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "ddl-container");
        builder.AddContent(31, SettingsResources.NotificationTimeLabel);
        builder.OpenComponent<SfTimePicker<DateTime?>>(32);
        // With AllowEdit false, the time can only be picked from the popup list, not typed.
        builder.AddComponentParameter(33, "AllowEdit", false);
        builder.AddComponentParameter(34, "Enabled", ViewModel.ActionNotificationsEnabled);
        builder.AddComponentParameter(35, "Placeholder", SettingsResources.WeeklyNotificationTimeDropdownPlaceholder);
        builder.AddComponentParameter(36, "Width", "250");
        builder.AddComponentParameter(37, "Value", ViewModel.ActionNotificationScheduleTime);
        builder.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => ViewModel.ActionNotificationScheduleTime = value));
        builder.AddComponentParameter(39, "ValueExpression", (Expression<Func<DateTime?>>)(() => ViewModel.ActionNotificationScheduleTime));
        builder.CloseComponent();
        // The send-now button exists only when the view model allows manual sending. Even then it
        // is disabled while action notifications are off.
        if (ViewModel.EnableManualActionNotification)
        {
            builder.OpenComponent<SfButton>(40);
            builder.AddComponentParameter(41, "CssClass", "mt-2");
            builder.AddComponentParameter(42, "Content", SettingsResources.SendNowButtonContent);
            builder.AddComponentParameter(43, "Disabled", !ViewModel.ActionNotificationsEnabled);
            builder.AddComponentParameter(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.SendActionNotifications));
            builder.CloseComponent();
        }

        // This closes the second ddl-container opened for the time picker.
        builder.CloseElement();

        // The message box and its validation message render only while the login notification
        // check box is ticked. Unticking it removes them from the tree, but this code does not
        // clear LoginNotificationMessage.
        if (ViewModel.LoginNotificationEnabled)
        {
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "textbox-container");
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "d-flex");
            // The tooltip reuses the check box's tooltip text, under a separate label resource.
            BuildInfoTooltip(builder, 49, SettingsResources.LoginNotificationMessageTooltip);
            builder.OpenElement(50, "label");
            builder.AddContent(51, SettingsResources.LoginNotificationMessageLabel);
            builder.CloseElement();
            builder.CloseElement();
            // This is a multiline text box bound through the same Value, ValueChanged and
            // ValueExpression pattern as the pickers.
            builder.OpenComponent<SfTextBox>(52);
            builder.AddComponentParameter(53, "Multiline", true);
            builder.AddComponentParameter(54, "Value", ViewModel.LoginNotificationMessage);
            builder.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.LoginNotificationMessage = value));
            builder.AddComponentParameter(56, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.LoginNotificationMessage));
            builder.CloseComponent();
            // For uses the same expression as the text box's ValueExpression, so messages recorded
            // for that field in the EditContext appear here.
            builder.OpenComponent<ValidationMessage<string>>(57);
            builder.AddComponentParameter(58, "For", (Expression<Func<string>>)(() => ViewModel.LoginNotificationMessage));
            builder.CloseComponent();
            builder.CloseElement();
        }

        // Numbering continues at 59, after the conditional block reserved 45 to 58, whether or not
        // that block rendered.
        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "col-12 d-flex justify-content-end");
        builder.OpenComponent<SfButton>(61);
        builder.AddComponentParameter(62, "Content", CommonResources.Cancel);
        // Cancel and Save share the SaveChangesDisabled flag, so they are always enabled or
        // disabled together.
        builder.AddComponentParameter(63, "Disabled", ViewModel.SaveChangesDisabled);
        builder.AddComponentParameter(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelChanges));
        builder.CloseComponent();
        builder.OpenComponent<SfButton>(65);
        builder.AddComponentParameter(66, "Content", CommonResources.Save);
        builder.AddComponentParameter(67, "IsPrimary", true);
        builder.AddComponentParameter(68, "CssClass", "ml-2");
        builder.AddComponentParameter(69, "Disabled", ViewModel.SaveChangesDisabled);
        builder.AddComponentParameter(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.SaveChangesAsync));
        builder.CloseComponent();
        builder.CloseElement();

        // These two closes match the col-md-12 and row divs opened at the start of the form body.
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary> Renders a check box with its information tooltip. </summary>
    /// <param name="builder"> The render tree builder. </param>
    /// <param name="sequence"> The sequence number of the region. </param>
    /// <param name="tooltip"> The tooltip text. </param>
    /// <param name="label"> The check box label. </param>
    /// <param name="value"> The current value. </param>
    /// <param name="setValue"> Stores a changed value. </param>
    /// <param name="valueExpression"> The expression identifying the bound value. </param>
    /// <param name="disabled"> Whether the check box is disabled, when given. </param>
    /// <param name="valueChange"> An additional change handler, when given. </param>
    private void BuildCheckBox(
        RenderTreeBuilder builder,
        int sequence,
        string tooltip,
        string label,
        bool value,
        Action<bool> setValue,
        Expression<Func<bool>> valueExpression,
        bool? disabled = null,
        Action<Syncfusion.Blazor.Buttons.ChangeEventArgs<bool>> valueChange = null)
    {
        // Each check box lives in its own region, so the inner numbers 0 to 9 repeat safely across
        // calls. Numbers 4 and 5 stay reserved when their conditional frames are skipped, which
        // keeps diffing stable when a handler or flag appears.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "checkbox-container");
        BuildInfoTooltip(builder, 2, tooltip);
        builder.OpenComponent<SfCheckBox<bool>>(3);
        // The extra handler is attached through the separate ValueChange event. It runs in
        // addition to the CheckedChanged setter rather than replacing it.
        if (valueChange != null)
        {
            builder.AddComponentParameter(4, "ValueChange", EventCallback.Factory.Create<Syncfusion.Blazor.Buttons.ChangeEventArgs<bool>>(this, valueChange));
        }

        // A null flag leaves Disabled unset, so the component's default applies. This differs from
        // explicitly passing false.
        if (disabled.HasValue)
        {
            builder.AddComponentParameter(5, "Disabled", disabled.Value);
        }

        builder.AddComponentParameter(6, "Label", label);
        builder.AddComponentParameter(7, "Checked", value);
        // The setter and the expression on the next line complete the two-way binding, so checking
        // the box writes the view model property that value was read from.
        builder.AddComponentParameter(8, "CheckedChanged", EventCallback.Factory.Create<bool>(this, setValue));
        builder.AddComponentParameter(9, "CheckedExpression", valueExpression);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary> Renders the header and the content of the template upload card. </summary>
    /// <param name="builder"> The render tree builder. </param>
    private void BuildTemplatesCard(RenderTreeBuilder builder)
    {
        // Unlike the settings card, this header has no child content, only a literal title.
        builder.OpenComponent<CardHeader>(0);
        builder.AddComponentParameter(1, "Title", "Upload Templates");
        builder.CloseComponent();
        builder.OpenComponent<CardContent>(2);
        // The card body is rendered by BuildTemplateUploads in its own builder scope, restarting
        // numbering at 0.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildTemplateUploads);
        builder.CloseComponent();
    }

    /// <summary> Renders the uploaders of the report templates. </summary>
    /// <param name="builder"> The render tree builder. </param>
    private void BuildTemplateUploads(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-md-12");

        // The five report template uploaders always render, with regions 4 to 8. Each status style
        // is computed from its uploaded flag by GetUploadedStatusStyle.
        BuildTemplateUpload(builder, 4, "Upload Report Template",
            ViewModel.GetUploadedStatusStyle(ViewModel.FullReportTemplateUploaded), ViewModel.OnUploadFullReportTemplate);
        BuildTemplateUpload(builder, 5, "Upload Privileged Report Template",
            ViewModel.GetUploadedStatusStyle(ViewModel.FullReportPrivateTemplateUploaded), ViewModel.OnUploadFullReportPrivateTemplate);
        BuildTemplateUpload(builder, 6, "Upload Summary Report Template",
            ViewModel.GetUploadedStatusStyle(ViewModel.SummaryReportTemplateUploaded), ViewModel.OnUploadSummaryReportTemplate);
        BuildTemplateUpload(builder, 7, "Upload COMET Lite Report Template",
            ViewModel.GetUploadedStatusStyle(ViewModel.CometLiteReportTemplateUploaded), ViewModel.OnUploadCometLiteReportTemplate);
        BuildTemplateUpload(builder, 8, "Upload COMET Lite Privileged Report Template",
            ViewModel.GetUploadedStatusStyle(ViewModel.CometLiteReportPrivateTemplateUploaded), ViewModel.OnUploadCometLiteReportPrivateTemplate);

        // Regions 9 and 10 render only when IsAssured is true. Their numbers stay reserved
        // otherwise, so the later 11 keeps its position.
        if (ViewModel.IsAssured)
        {
            BuildTemplateUpload(builder, 9, "Terms Of Reference",
                ViewModel.GetUploadedStatusStyle(ViewModel.TermsOfReferenceTemplateUploaded), ViewModel.OnUploadTermsOfReferenceTemplate);
            BuildTemplateUpload(builder, 10, "Upload Audit Report Template",
                ViewModel.GetUploadedStatusStyle(ViewModel.AuditReportTemplateUploaded), ViewModel.OnUploadAuditReportTemplate);
        }

        // The case report uploader appears only when IsIncidentManagement is true, independently
        // of the assured block above.
        if (ViewModel.IsIncidentManagement)
        {
            BuildTemplateUpload(builder, 11, "Upload Case Report Template",
                ViewModel.GetUploadedStatusStyle(ViewModel.CaseReportTemplateUploaded), ViewModel.OnUploadCaseReportTemplate);
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary> Renders one template uploader with its label and upload status. </summary>
    /// <param name="builder"> The render tree builder. </param>
    /// <param name="sequence"> The sequence number of the region. </param>
    /// <param name="label"> The label text. </param>
    /// <param name="statusStyle"> The css class showing the upload status. </param>
    /// <param name="onUpload"> The upload handler. </param>
    private void BuildTemplateUpload(RenderTreeBuilder builder, int sequence, string label, string statusStyle, Func<UploadFormEventArgs, Task> onUpload)
    {
        // Each uploader is wrapped in its own region. Its paragraph holds the label, a status span
        // and the uploader itself.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "p");
        builder.OpenElement(1, "label");
        builder.AddContent(2, label);
        builder.CloseElement();
        builder.OpenElement(3, "span");
        // The span has no content. The upload status is shown only through the CSS class returned
        // by the view model.
        builder.AddAttribute(4, "class", statusStyle);
        builder.CloseElement();
        builder.OpenComponent<CometUploader>(5);
        // The handler returns a Task, so the EventCallback awaits it and then re-renders this
        // page. This lets the status span reflect the updated uploaded flag.
        builder.AddComponentParameter(6, "OnUpload", EventCallback.Factory.Create<UploadFormEventArgs>(this, onUpload));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
