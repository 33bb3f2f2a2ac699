/*
 * Shows one audit's terms-of-reference details read-only inside a modal Syncfusion dialog, with a
 * Close button and a button to download the terms of reference. The markup is built by hand with
 * RenderTreeBuilder: the dialog shell builds its body from a content method that lays out rows of
 * columns through small open/close and field helpers. Every displayed value comes from the
 * injected view model, which is initialised from AuditId and the dialog reference. Its
 * PropertyChanged events re-render the component. The body stays empty until the view model
 * reports itself initialised.
 */
namespace Comet.Application.Assured.TermsOfReference;

using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Helpers;
using Comet.Model.AuditCriteria;
using Comet.Model.AuditFunction;
using Comet.Model.AuditTemplate;
using Comet.Model.AuditType;
using Comet.Model.AuditVendor;
using Comet.Model.User;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Recurrence = Comet.Common.Enums.RecurrenceEnum.Recurrence;

[Layout(typeof(MainLayout))]
public class TermsOfReferenceModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Passed to the view model during initialisation; its Cancel method is what the Close button
    /// runs.
    /// </summary>
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    /// <summary>
    /// Identifies the audit the view model loads in OnInitializedAsync.
    /// </summary>
    [Parameter]
    public Guid AuditId { get; set; }

    /// <summary>
    /// Holds every value and lookup list the dialog displays; BuildContent reads it on every
    /// render.
    /// </summary>
    [Inject] private TermsOfReferenceModalViewModel ViewModel { get; set; }

    /// <summary>
    /// Subscribes before awaiting InitAsync so that property changes raised during loading already
    /// trigger a re-render.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // InvokeAsync puts StateHasChanged on the renderer's synchronisation context, because the
        // view model may raise the event from another thread.
        ViewModel.PropertyChanged += async (_,_) => await InvokeAsync(StateHasChanged);

        // Blazor can render before this await completes, which is why BuildContent checks
        // IsInitialised first.
        await ViewModel.InitAsync(AuditId, ModalDialogReference);
    }

    /// <summary>
    /// Disposing the component also disposes the view model it was given.
    /// </summary>
    public void Dispose()
    {
        ViewModel?.Dispose();
    }

    /// <summary>
    /// Sequence numbers are fixed literals so the diff can match frames between renders; each
    /// fragment's numbering starts again at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfDialog>(0);
        builder.AddComponentParameter(1, "Width", "1200");
        builder.AddComponentParameter(2, "IsModal", true);
        builder.AddComponentParameter(3, "Visible", true);
        builder.AddComponentParameter(4, "MinHeight", "671px");
        builder.AddComponentParameter(5, "AllowPrerender", false);
        builder.AddComponentParameter(6, "ShowCloseIcon", false);
        builder.AddComponentParameter(7, "CloseOnEscape", false);
        builder.AddComponentParameter(8, "AllowDragging", true);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(dialog =>
        {
            dialog.OpenComponent<DialogTemplates>(10);
            dialog.AddAttribute(11, "Header", (RenderFragment)(header => header.AddContent(12, "Terms Of Reference")));
            // Passing the method group means BuildContent runs again on every render of the dialog
            // content, picking up current view-model values.
            dialog.AddAttribute(13, "Content", (RenderFragment)BuildContent);
            dialog.CloseComponent();

            dialog.OpenComponent<DialogEvents>(14);
            dialog.AddComponentParameter(15, "OnOpen", EventCallback.Factory.Create<Syncfusion.Blazor.Popups.BeforeOpenEventArgs>(this, HtmlAttributes.BeforeOpen));
            dialog.CloseComponent();

            dialog.OpenComponent<DialogButtons>(16);
            dialog.AddAttribute(17, "ChildContent", (RenderFragment)BuildButtons);
            dialog.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        // Until initialisation finishes, Audit and the lookup lists are not read, and the dialog
        // shows an empty body.
        if (!ViewModel.IsInitialised)
        {
            return;
        }

        // Each helper takes a block of sequence numbers from its base, and blocks are 20 apart so
        // they never overlap; e.g. a text box at 20 uses 20–22 for the column, 23 for the
        // component, 24–27 for parameters and 28–30 for the binding, and the next one starts at
        // 40.
        OpenRow(builder, 10);
        AddReadonlyTextBox(builder, 20, "Reference Number", false, ViewModel.Audit.ReferenceNo, value => ViewModel.Audit.ReferenceNo = value, () => ViewModel.Audit.ReferenceNo);
        AddReadonlyTextBox(builder, 40, "Title*", false, ViewModel.Audit.Title, value => ViewModel.Audit.Title = value, () => ViewModel.Audit.Title);
        // Location is shown from a display name with only a Value parameter, so unlike the other
        // fields it has no change callback.
        OpenColumn(builder, 60, "col-md-4");
        builder.OpenComponent<SfTextBox>(63);
        builder.AddComponentParameter(64, "Placeholder", "Location");
        builder.AddComponentParameter(65, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(66, "Value", ViewModel.LocationName);
        builder.AddComponentParameter(67, "Readonly", true);
        builder.CloseComponent();
        CloseColumn(builder);
        // Closes the row div left open by OpenRow.
        builder.CloseElement();

        OpenRow(builder, 80);
        // TValue must match the type of the Audit property it binds: Guid here, Guid? for the type
        // and function ids.
        AddReadonlyDropDown<Guid, AuditTemplateModel>(builder, 90, "col-md-4", "Template*", ViewModel.AuditTemplates,
            ViewModel.Audit.AuditTemplateId, value => ViewModel.Audit.AuditTemplateId = value, () => ViewModel.Audit.AuditTemplateId,
            DropDownFields("AuditTemplateId", "Name"));
        AddReadonlyDropDown<Guid?, AuditTypeModel>(builder, 110, "col-md-4", "Assurance Type*", ViewModel.AuditTypes,
            ViewModel.Audit.AuditTypeId, value => ViewModel.Audit.AuditTypeId = value, () => ViewModel.Audit.AuditTypeId,
            DropDownFields("AuditTypeId", "Name"));
        AddReadonlyDropDown<Guid?, AuditFunctionModel>(builder, 130, "col-md-4", "Function*", ViewModel.AuditFunctions,
            ViewModel.Audit.AuditFunctionId, value => ViewModel.Audit.AuditFunctionId = value, () => ViewModel.Audit.AuditFunctionId,
            DropDownFields("AuditFunctionId", "Name"));
        builder.CloseElement();

        OpenRow(builder, 150);
        // Lead auditor and responsible person both pick from ViewModel.Users, keyed on UserId and
        // shown by Fullname.
        AddReadonlyDropDown<Guid?, UserModel>(builder, 160, "col-md-4", "Lead Auditor*", ViewModel.Users,
            ViewModel.Audit.UserId, value => ViewModel.Audit.UserId = value, () => ViewModel.Audit.UserId,
            DropDownFields("UserId", "Fullname"));
        AddReadonlyDropDown<Guid, UserModel>(builder, 180, "col-md-4", "Responsible Person*", ViewModel.Users,
            ViewModel.Audit.ResponsiblePersonId, value => ViewModel.Audit.ResponsiblePersonId = value, () => ViewModel.Audit.ResponsiblePersonId,
            DropDownFields("UserId", "Fullname"));
        OpenColumn(builder, 200, "col-md-4");
        // The team selection binds to ViewModel.AuditTeam, a List<Guid>, not to a property on
        // Audit.
        builder.OpenComponent<SfMultiSelect<List<Guid>, UserModel>>(203);
        builder.AddComponentParameter(204, "Placeholder", "Audit Team*");
        builder.AddComponentParameter(205, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(206, "ID", "TeamSelect");
        builder.AddComponentParameter(207, "DataSource", (IEnumerable<UserModel>)ViewModel.Users);
        builder.AddComponentParameter(208, "Readonly", true);
        AddBinding(builder, 209, ViewModel.AuditTeam, value => ViewModel.AuditTeam = value, () => ViewModel.AuditTeam);
        // MultiSelectFields takes text first, then value, which is the reverse of DropDownFields.
        builder.AddAttribute(212, "ChildContent", MultiSelectFields("Fullname", "UserId"));
        builder.CloseComponent();
        CloseColumn(builder);
        builder.CloseElement();

        OpenRow(builder, 220);
        AddReadonlyDropDown<Guid?, AuditVendorModel>(builder, 230, "col-md-4", "Vendor", ViewModel.AuditVendors,
            ViewModel.Audit.AuditVendorId, value => ViewModel.Audit.AuditVendorId = value, () => ViewModel.Audit.AuditVendorId,
            DropDownFields("AuditVendorId", "Name"));
        OpenColumn(builder, 250, "col-md-2");
        builder.OpenComponent<Syncfusion.Blazor.Calendars.SfDatePicker<DateTime?>>(253);
        builder.AddComponentParameter(254, "Placeholder", "Start Date*");
        builder.AddComponentParameter(255, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(256, "Format", FormatConstants.DateFormat);
        builder.AddComponentParameter(257, "AllowEdit", false);
        builder.AddComponentParameter(258, "Readonly", true);
        AddBinding(builder, 259, ViewModel.Audit.StartDate, value => ViewModel.Audit.StartDate = value, () => ViewModel.Audit.StartDate);
        builder.CloseComponent();
        CloseColumn(builder);
        OpenColumn(builder, 270, "col-md-2");
        builder.OpenComponent<SfNumericTextBox<int>>(273);
        builder.AddComponentParameter(274, "Placeholder", "Duration (days)*");
        builder.AddComponentParameter(275, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(276, "Readonly", true);
        AddBinding(builder, 277, ViewModel.Audit.PlannedDuration, value => ViewModel.Audit.PlannedDuration = value, () => ViewModel.Audit.PlannedDuration);
        builder.CloseComponent();
        CloseColumn(builder);
        // The list items are the enum's member names as strings, so no field mapping is passed and
        // the helper adds no field settings.
        AddReadonlyDropDown<Recurrence, string>(builder, 290, "col-md-2", "Recurrence", Enum.GetNames(typeof(Recurrence)),
            ViewModel.Audit.Recurrence, value => ViewModel.Audit.Recurrence = value, () => ViewModel.Audit.Recurrence,
            null);
        OpenColumn(builder, 310, "col-md-2");
        // The end-date picker appears only when Recurrence differs from the enum's default value;
        // the column is still opened and closed, so the row keeps its four slots.
        if (ViewModel.Audit?.Recurrence != default(Recurrence))
        {
            builder.OpenComponent<Syncfusion.Blazor.Calendars.SfDatePicker<DateTime?>>(313);
            builder.AddComponentParameter(314, "Min", ViewModel.Audit.MinimumRecurrenceDate);
            builder.AddComponentParameter(315, "Placeholder", "Recurrence End");
            builder.AddComponentParameter(316, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(317, "Format", FormatConstants.DateFormat);
            builder.AddComponentParameter(318, "Readonly", true);
            AddBinding(builder, 319, ViewModel.Audit.RecurrenceEndDate, value => ViewModel.Audit.RecurrenceEndDate = value, () => ViewModel.Audit.RecurrenceEndDate);
            builder.CloseComponent();
        }
        CloseColumn(builder);
        builder.CloseElement();

        OpenRow(builder, 330);
        AddReadonlyTextBox(builder, 340, "Auditees", false, ViewModel.Audit.Auditees, value => ViewModel.Audit.Auditees = value, () => ViewModel.Audit.Auditees);
        AddReadonlyTextBox(builder, 360, "Audit Objective", true, ViewModel.Audit.Objective, value => ViewModel.Audit.Objective = value, () => ViewModel.Audit.Objective);
        AddReadonlyTextBox(builder, 380, "Audit Scope", true, ViewModel.Audit.Scope, value => ViewModel.Audit.Scope = value, () => ViewModel.Audit.Scope);
        builder.CloseElement();

        // This field uses a separate label element instead of a floating placeholder; its "for"
        // value matches the multi-select's ID below.
        OpenRow(builder, 400);
        OpenColumn(builder, 410, "col-md-4");
        builder.OpenElement(413, "label");
        builder.AddAttribute(414, "for", "AuditCriteriaSelect");
        builder.AddAttribute(415, "class", "multiselect-label");
        builder.AddContent(416, "Audit Criteria");
        builder.CloseElement();
        builder.OpenComponent<SfMultiSelect<Guid[], AuditCriteriaModel>>(417);
        // Delimiter mode shows the selected criteria as delimited text instead of chips.
        builder.AddComponentParameter(418, "Mode", VisualMode.Delimiter);
        builder.AddComponentParameter(419, "ID", "AuditCriteriaSelect");
        builder.AddComponentParameter(420, "DataSource", (IEnumerable<AuditCriteriaModel>)ViewModel.AuditCriteria);
        builder.AddComponentParameter(421, "AllowFiltering", true);
        builder.AddComponentParameter(422, "Readonly", true);
        // Criteria bind as a Guid array, unlike the team's List<Guid>.
        AddBinding(builder, 423, ViewModel.Audit.AuditCriteriaIds, value => ViewModel.Audit.AuditCriteriaIds = value, () => ViewModel.Audit.AuditCriteriaIds);
        builder.AddAttribute(426, "ChildContent", MultiSelectFields("Name", "AuditCriteriaId"));
        builder.CloseComponent();
        CloseColumn(builder);
        builder.CloseElement();
    }

    private void BuildButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogButton>(0);
        builder.AddComponentParameter(1, "Content", "Close");
        // Wrapping the method in an Action selects the parameterless overload, so the click's
        // MouseEventArgs is ignored; passing this as receiver re-renders the component after the
        // handler runs.
        builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(ModalDialogReference.Cancel)));
        builder.CloseComponent();

        builder.OpenComponent<DialogButton>(3);
        builder.AddComponentParameter(4, "Content", "Download Terms Of Reference");
        builder.AddComponentParameter(5, "IsPrimary", true);
        // Starts the download through the view model; the dialog stays open.
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(ViewModel.DownloadTermsOfReference)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Uses sequence numbers sequence to sequence+10. When multiline is false, sequence+4 is
    /// skipped, which is allowed because sequence numbers only need to increase.
    /// </summary>
    private void AddReadonlyTextBox(RenderTreeBuilder builder, int sequence, string placeholder, bool multiline,
        string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        OpenColumn(builder, sequence, "col-md-4");
        builder.OpenComponent<SfTextBox>(sequence + 3);
        if (multiline)
        {
            builder.AddComponentParameter(sequence + 4, "Multiline", true);
        }
        builder.AddComponentParameter(sequence + 5, "Placeholder", placeholder);
        builder.AddComponentParameter(sequence + 6, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(sequence + 7, "Readonly", true);
        // The controls are read-only, yet the full two-way binding is still wired to the Audit
        // property through setValue.
        AddBinding(builder, sequence + 8, value, setValue, valueExpression);
        builder.CloseComponent();
        CloseColumn(builder);
    }

    /// <summary>
    /// Uses sequence numbers sequence to sequence+11; the field settings take the last slot, after
    /// the three binding slots.
    /// </summary>
    private void AddReadonlyDropDown<TValue, TItem>(RenderTreeBuilder builder, int sequence, string cssClass, string placeholder,
        IEnumerable<TItem> dataSource, TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression,
        RenderFragment fields)
    {
        OpenColumn(builder, sequence, cssClass);
        builder.OpenComponent<SfDropDownList<TValue, TItem>>(sequence + 3);
        builder.AddComponentParameter(sequence + 4, "DataSource", dataSource);
        builder.AddComponentParameter(sequence + 5, "Placeholder", placeholder);
        builder.AddComponentParameter(sequence + 6, "FloatLabelType", FloatLabelType.Always);
        builder.AddComponentParameter(sequence + 7, "Readonly", true);
        AddBinding(builder, sequence + 8, value, setValue, valueExpression);
        // A null fields fragment, as passed for the Recurrence list of strings, leaves out the
        // field settings child entirely.
        if (fields != null)
        {
            builder.AddAttribute(sequence + 11, "ChildContent", fields);
        }
        builder.CloseComponent();
        CloseColumn(builder);
    }

    private void AddBinding<TValue>(RenderTreeBuilder builder, int sequence, TValue value, Action<TValue> setValue,
        Expression<Func<TValue>> valueExpression)
    {
        builder.AddComponentParameter(sequence, "Value", value);
        builder.AddComponentParameter(sequence + 1, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(sequence + 2, "ValueExpression", valueExpression);
    }

    /// <summary>
    /// Maps the item property named by value to the list's key and the property named by text to
    /// its label; the numbering is local to this child fragment.
    /// </summary>
    private static RenderFragment DropDownFields(string value, string text) => fields =>
    {
        fields.OpenComponent<DropDownListFieldSettings>(0);
        fields.AddComponentParameter(1, "Value", value);
        fields.AddComponentParameter(2, "Text", text);
        fields.CloseComponent();
    };

    /// <summary>
    /// Parameter order is text then value, e.g. ("Fullname", "UserId") for the team list.
    /// </summary>
    private static RenderFragment MultiSelectFields(string text, string value) => fields =>
    {
        fields.OpenComponent<MultiSelectFieldSettings>(0);
        fields.AddComponentParameter(1, "Text", text);
        fields.AddComponentParameter(2, "Value", value);
        fields.CloseComponent();
    };

    /// <summary>
    /// Leaves the row div open; the caller must close it with builder.CloseElement after adding its
    /// columns.
    /// </summary>
    private static void OpenRow(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "row mt-1");
    }

    /// <summary>
    /// Opens a div with the given class and a nested p, using sequence, sequence+1 and sequence+2,
    /// so callers start their own frames at sequence+3. Every call needs a matching CloseColumn.
    /// </summary>
    private static void OpenColumn(RenderTreeBuilder builder, int sequence, string cssClass)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", cssClass);
        builder.OpenElement(sequence + 2, "p");
    }

    /// <summary>
    /// Closes the p first and then its enclosing column div, matching the nesting OpenColumn
    /// created.
    /// </summary>
    private static void CloseColumn(RenderTreeBuilder builder)
    {
        builder.CloseElement();
        builder.CloseElement();
    }
}
