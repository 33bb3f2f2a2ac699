/*
 * Builds an investigation create or edit form inside a modal Syncfusion dialog, writing the render
 * tree by hand instead of through Razor markup. On initialization the component subscribes to the
 * injected view model's PropertyChanged event and passes all its parameters to InitAsync. From
 * then on the view model holds the form state, the EditContext, the lookup lists and the Close and
 * Save actions. This class only renders fields bound to ViewModel.InvestigationUpdateModel and
 * forwards change events to view model handlers. Small static helpers compose rows, half-width
 * columns, labelled tooltips and validation messages, and the body shows a spinner while the view
 * model reports loading.
 */
namespace Comet.Application.Investigation.InvestigationModal
{
    using Comet.Common.Constants;
    using Comet.DialogSystem;
    using Comet.Model.Consequence;
    using Comet.Model.Extension;
    using Comet.Model.ExtensionInvestigation;
    using Comet.Model.Models.User;
    using Comet.Model.Tag;
    using Comet.Shared.Components.Locations;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using Syncfusion.Blazor.Buttons;
    using Syncfusion.Blazor.Calendars;
    using Syncfusion.Blazor.DropDowns;
    using Syncfusion.Blazor.Inputs;
    using Syncfusion.Blazor.Popups;
    using Syncfusion.Blazor.Spinner;
    using System;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using CommonResources = Comet.Resources.Common.Common;
    using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

    /// <summary>
    /// The investigation modal.
    /// </summary>
    [Layout(typeof(Comet.Shared.MainLayout))]
    public class InvestigationModal : ComponentBase, IDisposable
    {
        /// <summary>
        /// The markup of the information icon shown inside tooltips.
        /// </summary>
        private const string InfoIconMarkup = "<i class=\"fas fa-info-circle info-icon mr-2\"></i>";

        /// <summary>
        /// An empty half-width column.
        /// </summary>
        private static readonly RenderFragment EmptyColumn = builder =>
        {
            // Renders an empty col-md-6 div so a row holding a single field keeps the two-column
            // grid; it is used beside the SID type and consequence fields.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-6");
            builder.CloseElement();
        };

        /// <summary>
        /// Gets or sets the modal dialog reference.
        /// </summary>
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        [Inject]
        private InvestigationModalViewModel ViewModel { get; set; }

        /// <summary>
        /// Gets or sets the investigation id.
        /// </summary>
        [Parameter]
        public Guid? InvestigationId { get; set; }

        /// <summary> 
        /// Gets or sets a value indicating whether from audit. 
        /// </summary>
        [Parameter]
        public bool FromAudit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether InvestigationModal should creates new instance.
        /// </summary>
        [Parameter]
        public bool CreateNew { get; set; }

        /// <summary>
        /// Gets or sets the Audit Id.
        /// </summary>
        [Parameter]
        public Guid AuditId { get; set; }

        /// <summary>
        /// Gets or sets the IncidentCaseId.
        /// </summary>
        [Parameter]
        public Guid? CaseId { get; set; }

        /// <summary>
        /// Gets or sets the investigation format.
        /// </summary>
        [Parameter]
        public string InvestigationFormat { get; set; }

        /// <inheritdoc/>
        protected override async Task OnInitializedAsync()
        {
            // Any property change in the view model re-renders the modal. InvokeAsync runs
            // StateHasChanged on the renderer's dispatcher, so the view model may raise the event
            // from code that is not on that context. Subscribing before InitAsync means changes
            // raised while it runs are already picked up.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(this.StateHasChanged);
            // Every parameter goes to the view model in one call. From here on the view model
            // decides what is loaded and shown, and the render methods below only read its state.
            await this.ViewModel.InitAsync(this.CreateNew, this.FromAudit, this.InvestigationId, ModalDialogReference, this.AuditId, this.CaseId,this.InvestigationFormat);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposing the injected view model here ties its lifetime to the modal.
            ViewModel?.Dispose();
        }

        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The dialog is always visible and modal. It has no close icon and Escape is disabled,
            // so the footer Cancel and Save buttons, both routed to the view model, are the only
            // ways out. Sequence numbers are fixed per call site, as the Blazor diff requires.
            // Each helper below numbers from 0 because it writes into its own fragment.
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "IsModal", true);
            builder.AddComponentParameter(2, "Visible", true);
            builder.AddComponentParameter(3, "Width", "1000px");
            builder.AddComponentParameter(4, "MinHeight", "738px");
            builder.AddComponentParameter(5, "AllowPrerender", false);
            builder.AddComponentParameter(6, "ShowCloseIcon", false);
            builder.AddComponentParameter(7, "CloseOnEscape", false);
            builder.AddComponentParameter(8, "AllowDragging", true);
            // ChildContent is a method group cast to RenderFragment, so the whole dialog body is
            // evaluated again from the view model on every render.
            builder.AddAttribute(9, "ChildContent", (RenderFragment)RenderDialogContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Creates an information tooltip.
        /// </summary>
        private static RenderFragment InfoTooltip(string content) => builder =>
        {
            // The fragment is static and stateless: only the content string changes, so
            // LabelContainer and PrivilegedColumn reuse the same icon-with-tooltip shape.
            builder.OpenComponent<SfTooltip>(0);
            builder.AddComponentParameter(1, "Content", content);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(iconBuilder => iconBuilder.AddMarkupContent(0, InfoIconMarkup)));
            builder.CloseComponent();
        };

        /// <summary>
        /// Creates a label container with an optional information tooltip.
        /// </summary>
        private static RenderFragment LabelContainer(string tooltip, string label, bool lineBreak = false) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "label-container");
            // A null tooltip skips the icon entirely, which fields without help text use.
            // RenderCaseNumber passes null conditionally, so its help text appears only when
            // FromCase is true.
            if (tooltip != null)
            {
                builder.AddContent(2, InfoTooltip(tooltip));
            }

            builder.OpenElement(3, "label");
            builder.AddContent(4, label);
            builder.CloseElement();
            // The format and SID selectors request the line break so their radio buttons start
            // below the label rather than beside it.
            if (lineBreak)
            {
                builder.AddMarkupContent(5, "<br>");
            }

            builder.CloseElement();
        };

        /// <summary>
        /// Creates a form row with two columns.
        /// </summary>
        private static RenderFragment Row(RenderFragment left, RenderFragment right) => builder =>
        {
            // Each row takes exactly two fragments. Callers pass either two Column fragments, a
            // Column with EmptyColumn, or a Column with PrivilegedColumn, which draws its own
            // col-md-6 wrapper.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mt-1");
            builder.AddContent(2, left);
            builder.AddContent(3, right);
            builder.CloseElement();
        };

        /// <summary>
        /// Creates a half-width column holding a paragraph with the given content.
        /// </summary>
        private static RenderFragment Column(RenderFragment content) => builder =>
        {
            // The content goes into a p element inside the column, so the label, input and
            // validation message of one field sit in one block.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-6");
            builder.OpenElement(2, "p");
            builder.AddContent(3, content);
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Creates a validation message for the given field.
        /// </summary>
        private static RenderFragment ValidationMessageFor<TValue>(Expression<Func<TValue>> field) => builder =>
        {
            // ValidationMessage turns the For expression into a field identifier. It must
            // therefore point at the same InvestigationUpdateModel property that the input's
            // Expression parameter uses, or messages for that field are not shown under it.
            builder.OpenComponent<ValidationMessage<TValue>>(0);
            builder.AddComponentParameter(1, "For", field);
            builder.CloseComponent();
        };

        /// <summary>
        /// Adds the field settings of a drop down list.
        /// </summary>
        private static void AddDropDownFields(RenderTreeBuilder builder, int sequence, string value, string text)
        {
            // Uses three sequence numbers, sequence to sequence + 2, so any sibling added
            // afterwards starts at sequence + 3. RenderType and RenderExtension follow this by
            // opening their events component at 3. Value and Text name properties of the data
            // source items, for example UserId and Fullname in the lead investigator list.
            builder.OpenComponent<DropDownListFieldSettings>(sequence);
            builder.AddComponentParameter(sequence + 1, "Value", value);
            builder.AddComponentParameter(sequence + 2, "Text", text);
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds a two-way binding to the component being built.
        /// </summary>
        private void AddBinding<TValue>(RenderTreeBuilder builder, int sequence, TValue value, Action<TValue> setter, Expression<Func<TValue>> expression, string name = "Value")
        {
            // Emits the same three parameters that Razor generates for @bind-Value: the current
            // value, a Changed callback that runs the setter, and the Expression that validation
            // uses to identify the field. Passing Checked as the name yields Checked,
            // CheckedChanged and CheckedExpression for radio buttons. The helper takes sequence to
            // sequence + 2, which is why RenderName binds at 2 and adds its validation message at
            // 5.
            builder.AddComponentParameter(sequence, name, value);
            // The callback has this component as its receiver, so the component re-renders after
            // the setter runs. Dependent limits then pick up the new value, such as the start
            // date's Min, which follows the incident date.
            builder.AddComponentParameter(sequence + 1, name + "Changed", EventCallback.Factory.Create<TValue>(this, setter));
            builder.AddComponentParameter(sequence + 2, name + "Expression", expression);
        }

        /// <summary>
        /// Renders the header, content and buttons of the dialog.
        /// </summary>
        private void RenderDialogContent(RenderTreeBuilder builder)
        {
            // The header and body go into DialogTemplates and the buttons into DialogButtons, both
            // as children of the SfDialog opened in BuildRenderTree.
            builder.OpenComponent<DialogTemplates>(0);
            // The title is read from the view model at render time, so a title set during
            // InitAsync appears once the view model raises a change.
            builder.AddAttribute(1, "Header", (RenderFragment)(headerBuilder => headerBuilder.AddContent(0, ViewModel.Title)));
            builder.AddAttribute(2, "Content", (RenderFragment)RenderContent);
            builder.CloseComponent();
            builder.OpenComponent<DialogButtons>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderButtons);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the form, or a spinner while loading.
        /// </summary>
        private void RenderContent(RenderTreeBuilder builder)
        {
            // The two branches use distinct sequence ranges, 0 to 2 and 3 to 6, so switching
            // between spinner and form is diffed as a replacement rather than an update of
            // mismatched components.
            if (!ViewModel.IsLoading)
            {
                builder.OpenComponent<EditForm>(0);
                // The form uses the view model's EditContext instead of a Model parameter.
                // Validation messages shown here and any validation the view model runs therefore
                // refer to the same context.
                builder.AddComponentParameter(1, "EditContext", ViewModel.EditContext);
                // The EditContext argument of the child content is ignored, because the fields
                // read the model through ViewModel directly.
                builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => RenderFormFields));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<SfSpinner>(3);
            builder.AddComponentParameter(4, "Size", "60");
            builder.AddComponentParameter(5, "Visible", true);
            builder.AddComponentParameter(6, "CssClass", "e-spinner-overlay");
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the rows of the form.
        /// </summary>
        private void RenderFormFields(RenderTreeBuilder builder)
        {
            // DataAnnotationsValidator attaches data annotation validation to the EditContext.
            // Without it the ValidationMessage fragments would show only messages added by other
            // means.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.AddContent(1, Row(Column(RenderCaseNumber), Column(RenderFormatSelector)));
            builder.AddContent(2, Row(Column(RenderName), Column(RenderIncidentDate)));
            builder.AddContent(3, Row(Column(RenderLocation), Column(RenderInvestigationStartDate)));
            builder.AddContent(4, Row(Column(RenderType), Column(RenderTargetDate)));
            builder.AddContent(5, Row(Column(RenderCategories), Column(RenderTags)));
            // With expert extension features on, the lead investigator and privileged fields use
            // one pair of tooltip texts and the two extension drop downs are added. Otherwise only
            // the lead investigator row is rendered, with the second pair of texts. The branches
            // use sequences 6 and 7 versus 8, so the diff never matches rows across them.
            if (ViewModel.ShowExpertExtensionFeatures)
            {
                builder.AddContent(6, Row(Column(LeadInvestigator(InvestigationResources.LeadInvestigatorText)), PrivilegedColumn(InvestigationResources.PrivilegedInvestigationText)));
                builder.AddContent(7, Row(Column(RenderExtension), Column(RenderExtensionInvestigation)));
            }
            else
            {
                builder.AddContent(8, Row(Column(LeadInvestigator(InvestigationResources.LeadInvestigatorText2)), PrivilegedColumn(InvestigationResources.PrivilegedInvestigationText2)));
            }

            // The SID type and consequence fields appear only when the view model enables them,
            // and each fills the left half of its own row.
            if (ViewModel.ShowSidTypeSelector)
            {
                builder.AddContent(9, Row(Column(RenderSidTypeSelector), EmptyColumn));
                builder.AddContent(10, Row(Column(RenderConsequence), EmptyColumn));
            }
        }

        /// <summary>
        /// Renders the incident case number field.
        /// </summary>
        private void RenderCaseNumber(RenderTreeBuilder builder)
        {
            // When the investigation comes from a case, the label gets its help tooltip and the
            // text box is disabled, so the case number cannot be edited. Otherwise no tooltip is
            // shown and the number can be typed.
            builder.AddContent(0, LabelContainer(ViewModel.InvestigationUpdateModel.FromCase ? InvestigationResources.IncidentCaseNumberText : null, InvestigationResources.IncidentCaseNumber));
            builder.OpenComponent<SfTextBox>(1);
            builder.AddComponentParameter(2, "Enabled", !ViewModel.InvestigationUpdateModel.FromCase);
            AddBinding(builder, 3, ViewModel.InvestigationUpdateModel.CaseNumber, value => ViewModel.InvestigationUpdateModel.CaseNumber = value, () => ViewModel.InvestigationUpdateModel.CaseNumber);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the investigation format selector.
        /// </summary>
        private void RenderFormatSelector(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(InvestigationResources.InvestigationFormatText, InvestigationResources.InvestigationFormatReq, true));
            // Both radio buttons bind the same Format property. The one whose Value equals Format
            // shows as checked, and selecting one writes its value back. Only the first gets a
            // right margin, which separates the pair.
            builder.AddContent(1, FormatRadioButton(InvestigationResources.Comet, "COM", "mr-4"));
            builder.AddContent(2, FormatRadioButton(InvestigationResources.CometLite, "C60", null));
            builder.AddContent(3, ValidationMessageFor(() => ViewModel.InvestigationUpdateModel.Format));
        }

        /// <summary>
        /// Creates a radio button for an investigation format.
        /// </summary>
        private RenderFragment FormatRadioButton(string label, string value, string cssClass) => builder =>
        {
            // The shared Name groups the two buttons, so only one can be selected at a time.
            builder.OpenComponent<SfRadioButton<string>>(0);
            builder.AddComponentParameter(1, "Label", label);
            builder.AddComponentParameter(2, "Name", "format");
            builder.AddComponentParameter(3, "Value", value);
            // Besides the two-way binding, the change event is forwarded to OnFormatChanged, so
            // the view model can react to a format switch.
            builder.AddAttribute(4, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, ViewModel.OnFormatChanged));
            // Format selection is locked while ShowInvestigationFormatSelector is false, but the
            // current format still shows as checked.
            builder.AddComponentParameter(5, "Disabled", !ViewModel.ShowInvestigationFormatSelector);
            if (cssClass != null)
            {
                builder.AddComponentParameter(6, "CssClass", cssClass);
            }

            // The binding starts at 7, leaving 6 for the optional CssClass so its number stays
            // fixed whether or not it is emitted.
            AddBinding(builder, 7, ViewModel.InvestigationUpdateModel.Format, format => ViewModel.InvestigationUpdateModel.Format = format, () => ViewModel.InvestigationUpdateModel.Format, "Checked");
            builder.CloseComponent();
        };

        /// <summary>
        /// Renders the investigation name field.
        /// </summary>
        private void RenderName(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(null, InvestigationResources.InvestigationNameReq));
            builder.OpenComponent<SfTextBox>(1);
            AddBinding(builder, 2, ViewModel.InvestigationUpdateModel.Name, value => ViewModel.InvestigationUpdateModel.Name = value, () => ViewModel.InvestigationUpdateModel.Name);
            builder.CloseComponent();
            // The binding inside the text box takes sequences 2 to 4, so the validation message
            // continues at 5.
            builder.AddContent(5, ValidationMessageFor(() => ViewModel.InvestigationUpdateModel.Name));
        }

        /// <summary>
        /// Renders the incident date picker.
        /// </summary>
        private void RenderIncidentDate(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(null, InvestigationResources.IncidentDateReq));
            builder.OpenComponent<SfDatePicker<DateTime>>(1);
            // DateTime.Now is read on every render, so the incident date cannot be later than the
            // current moment. With AllowEdit false it can only be picked from the calendar.
            builder.AddComponentParameter(2, "Max", DateTime.Now);
            builder.AddComponentParameter(3, "Format", FormatConstants.DateFormat);
            builder.AddComponentParameter(4, "AllowEdit", false);
            AddBinding(builder, 5, ViewModel.InvestigationUpdateModel.IncidentDate, value => ViewModel.InvestigationUpdateModel.IncidentDate = value, () => ViewModel.InvestigationUpdateModel.IncidentDate);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the location selector.
        /// </summary>
        private void RenderLocation(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(InvestigationResources.LocationText, InvestigationResources.LocationReq));
            // LocationSelector is not bound with the Value convention. It receives
            // SelectedLocationId from the model, and changes go to the view model's
            // SelectedLocationIdChanged handler. LocationId therefore changes only if that handler
            // updates it.
            builder.OpenComponent<LocationSelector>(1);
            builder.AddComponentParameter(2, "Locations", ViewModel.Locations);
            builder.AddComponentParameter(3, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Never);
            builder.AddComponentParameter(4, "SelectedLocationId", ViewModel.InvestigationUpdateModel.LocationId);
            builder.AddComponentParameter(5, "SelectedLocationIdChanged", EventCallback.Factory.Create<Guid?>(this, ViewModel.SelectedLocationIdChanged));
            builder.CloseComponent();
            builder.AddContent(6, ValidationMessageFor(() => ViewModel.InvestigationUpdateModel.LocationId));
        }

        /// <summary>
        /// Renders the investigation start date picker.
        /// </summary>
        private void RenderInvestigationStartDate(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(null, InvestigationResources.InvestigationStartDateReq));
            builder.OpenComponent<SfDatePicker<DateTime>>(1);
            builder.AddComponentParameter(2, "AllowEdit", false);
            // Min follows the incident date, so the start date cannot come before it. Because the
            // binding callback re-renders the component, picking a later incident date raises this
            // limit at once. Max comes from the view model.
            builder.AddComponentParameter(3, "Min", ViewModel.InvestigationUpdateModel.IncidentDate);
            builder.AddComponentParameter(4, "Max", ViewModel.MaxInvestigationStartDate);
            builder.AddComponentParameter(5, "Format", FormatConstants.DateFormat);
            AddBinding(builder, 6, ViewModel.InvestigationUpdateModel.InvestigationDate, value => ViewModel.InvestigationUpdateModel.InvestigationDate = value, () => ViewModel.InvestigationUpdateModel.InvestigationDate);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the incident type drop down.
        /// </summary>
        private void RenderType(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(InvestigationResources.TypeText, InvestigationResources.TypeReq));
            // The incident type list is keyed by string, and its IncidentTypeConstant.IncidentType
            // items are mapped through their Key and Value properties.
            builder.OpenComponent<SfDropDownList<string, IncidentTypeConstant.IncidentType>>(1);
            builder.AddComponentParameter(2, "DataSource", ViewModel.AvailableIncidentTypes);
            AddBinding(builder, 3, ViewModel.InvestigationUpdateModel.Type, value => ViewModel.InvestigationUpdateModel.Type = value, () => ViewModel.InvestigationUpdateModel.Type);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(childBuilder =>
            {
                AddDropDownFields(childBuilder, 0, "Key", "Value");
                childBuilder.OpenComponent<DropDownListEvents<string, IncidentTypeConstant.IncidentType>>(3);
                // Each type change is also sent to
                // FilterLookupsAndAssignLeadInvestigatorIfPossible. The same Type value is passed
                // to the category selector in RenderCategories.
                childBuilder.AddComponentParameter(4, "ValueChange", EventCallback.Factory.Create<ChangeEventArgs<string, IncidentTypeConstant.IncidentType>>(this, ViewModel.FilterLookupsAndAssignLeadInvestigatorIfPossible));
                childBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddContent(7, ValidationMessageFor(() => ViewModel.InvestigationUpdateModel.Type));
        }

        /// <summary>
        /// Renders the target completion date picker.
        /// </summary>
        private void RenderTargetDate(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(null, InvestigationResources.TargetCompletionDate));
            builder.OpenComponent<SfDatePicker<DateTime?>>(1);
            // Min is the investigation start date, which chains the three dates: incident date,
            // then start date, then target date. The picker is typed DateTime? and has a clear
            // button, so the target date may be left empty as null.
            builder.AddComponentParameter(2, "Min", ViewModel.InvestigationUpdateModel.InvestigationDate);
            builder.AddComponentParameter(3, "Format", FormatConstants.DateFormat);
            builder.AddComponentParameter(4, "StrictMode", true);
            builder.AddComponentParameter(5, "ShowClearButton", true);
            AddBinding(builder, 6, ViewModel.InvestigationUpdateModel.TargetDate, value => ViewModel.InvestigationUpdateModel.TargetDate = value, () => ViewModel.InvestigationUpdateModel.TargetDate);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(eventsBuilder =>
            {
                eventsBuilder.OpenComponent<DatePickerEvents<DateTime?>>(0);
                // Each change of the target date is also reported to
                // InvestigationStartDateValidation through the picker's events child.
                eventsBuilder.AddComponentParameter(1, "ValueChange", EventCallback.Factory.Create<Syncfusion.Blazor.Calendars.ChangedEventArgs<DateTime?>>(this, ViewModel.InvestigationStartDateValidation));
                eventsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the category selector.
        /// </summary>
        private void RenderCategories(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(InvestigationResources.CategoriesText, InvestigationResources.Categories));
            builder.OpenComponent<Comet.Shared.Components.CategoryMultiSelect.CategoryMultiSelect>(1);
            // The current incident type is passed on every render, and the selector is disabled
            // unless CategoriesEnabled is true. The chosen ids are bound to CategoryIds and
            // validated under it.
            builder.AddComponentParameter(2, "IncidentType", ViewModel.InvestigationUpdateModel.Type);
            builder.AddComponentParameter(3, "Disabled", !ViewModel.CategoriesEnabled);
            AddBinding(builder, 4, ViewModel.InvestigationUpdateModel.CategoryIds, value => ViewModel.InvestigationUpdateModel.CategoryIds = value, () => ViewModel.InvestigationUpdateModel.CategoryIds);
            builder.CloseComponent();
            builder.AddContent(7, ValidationMessageFor(() => ViewModel.InvestigationUpdateModel.CategoryIds));
        }

        /// <summary>
        /// Renders the tag selector.
        /// </summary>
        private void RenderTags(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(InvestigationResources.TagsText, InvestigationResources.Tags));
            // Selected tags are held as a Guid array taken from TagId of the chosen TagModel
            // items, while their Name is displayed. AllowFiltering lets the user narrow the list
            // by typing.
            builder.OpenComponent<SfMultiSelect<Guid[], TagModel>>(1);
            builder.AddComponentParameter(2, "Mode", VisualMode.Box);
            builder.AddComponentParameter(3, "DataSource", ViewModel.InvestigationTags);
            builder.AddComponentParameter(4, "AllowFiltering", true);
            AddBinding(builder, 5, ViewModel.InvestigationUpdateModel.TagIds, value => ViewModel.InvestigationUpdateModel.TagIds = value, () => ViewModel.InvestigationUpdateModel.TagIds);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(fieldsBuilder =>
            {
                fieldsBuilder.OpenComponent<MultiSelectFieldSettings>(0);
                fieldsBuilder.AddComponentParameter(1, "Text", "Name");
                fieldsBuilder.AddComponentParameter(2, "Value", "TagId");
                fieldsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Creates the lead investigator field.
        /// </summary>
        private RenderFragment LeadInvestigator(string tooltip) => builder =>
        {
            builder.AddContent(0, LabelContainer(tooltip, InvestigationResources.LeadInvestigator));
            // The tooltip attaches by CSS selector to the element with id lead-tooltip.
            // RenderLeadInvestigatorSelector gives its wrapper that id only while
            // LocationAndIncidentTypeSelected is false. The LeadInvestigatorTooltip text therefore
            // appears over the disabled drop down and stops matching once the drop down is
            // enabled.
            builder.OpenComponent<SfTooltip>(1);
            builder.AddComponentParameter(2, "ID", "tooltip");
            builder.AddComponentParameter(3, "Target", "#lead-tooltip");
            builder.AddComponentParameter(4, "Content", ViewModel.LeadInvestigatorTooltip);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderLeadInvestigatorSelector);
            builder.CloseComponent();
        };

        /// <summary>
        /// Renders the lead investigator drop down.
        /// </summary>
        private void RenderLeadInvestigatorSelector(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // When the condition holds, the id is an empty string, which the #lead-tooltip
            // selector does not match.
            builder.AddAttribute(1, "id", !ViewModel.LocationAndIncidentTypeSelected ? "lead-tooltip" : "");
            builder.OpenComponent<SfDropDownList<Guid?, ModalUserModel>>(2);
            builder.AddComponentParameter(3, "DataSource", ViewModel.Users);
            builder.AddComponentParameter(4, "Enabled", ViewModel.LocationAndIncidentTypeSelected);
            // A clear button is offered only when the modal was opened from an audit. Only there
            // can the user reset the lead investigator to null.
            builder.AddComponentParameter(5, "ShowClearButton", this.FromAudit);
            AddBinding(builder, 6, ViewModel.InvestigationUpdateModel.UserId, value => ViewModel.InvestigationUpdateModel.UserId = value, () => ViewModel.InvestigationUpdateModel.UserId);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(fieldsBuilder => AddDropDownFields(fieldsBuilder, 0, "UserId", "Fullname")));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Creates the column with the legally privileged check box.
        /// </summary>
        private RenderFragment PrivilegedColumn(string tooltip) => builder =>
        {
            // Unlike the other fields, this fragment draws its own col-md-6 wrapper with an extra
            // class, so it goes to Row directly instead of through Column.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-6 privileged-checkbox-container");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "label-container");
            builder.AddContent(4, InfoTooltip(tooltip));
            builder.OpenComponent<SfCheckBox<bool>>(5);
            // The check box is one-way: Checked is read from Private, but changes go only to
            // OnLegallyPrivilegedChecked. Private therefore changes only if that handler sets it.
            builder.AddComponentParameter(6, "ValueChange", EventCallback.Factory.Create<Syncfusion.Blazor.Buttons.ChangeEventArgs<bool>>(this, ViewModel.OnLegallyPrivilegedChecked));
            builder.AddComponentParameter(7, "Checked", ViewModel.InvestigationUpdateModel.Private);
            builder.CloseComponent();
            builder.OpenElement(8, "label");
            builder.AddContent(9, InvestigationResources.PrivilegedInvestigation);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Renders the expert extension drop down.
        /// </summary>
        private void RenderExtension(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(InvestigationResources.ImportExpertExtensionsText, InvestigationResources.ImportExpertExtensions));
            builder.OpenComponent<SfDropDownList<Guid?, ExtensionModel>>(1);
            // Choosing an extension updates ExtensionInvestigationExtensionId and calls
            // FilterExtensionInvestigations. The next drop down takes its items from
            // FilteredExtensionInvestigations.
            builder.AddComponentParameter(2, "DataSource", ViewModel.Extensions);
            AddBinding(builder, 3, ViewModel.InvestigationUpdateModel.ExtensionInvestigationExtensionId, value => ViewModel.InvestigationUpdateModel.ExtensionInvestigationExtensionId = value, () => ViewModel.InvestigationUpdateModel.ExtensionInvestigationExtensionId);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(childBuilder =>
            {
                AddDropDownFields(childBuilder, 0, "ExtensionId", "Name");
                childBuilder.OpenComponent<DropDownListEvents<Guid?, ExtensionModel>>(3);
                childBuilder.AddComponentParameter(4, "ValueChange", EventCallback.Factory.Create<ChangeEventArgs<Guid?, ExtensionModel>>(this, ViewModel.FilterExtensionInvestigations));
                childBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the expert extension investigation drop down.
        /// </summary>
        private void RenderExtensionInvestigation(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(InvestigationResources.SelectExpertExtensionsInvestigationText, InvestigationResources.SelectExpertExtensionsInvestigation));
            builder.OpenComponent<SfDropDownList<Guid?, ExtensionInvestigationModel>>(1);
            builder.AddComponentParameter(2, "DataSource", ViewModel.FilteredExtensionInvestigations);
            builder.AddComponentParameter(3, "AllowFiltering", true);
            AddBinding(builder, 4, ViewModel.InvestigationUpdateModel.ExtensionInvestigationId, value => ViewModel.InvestigationUpdateModel.ExtensionInvestigationId = value, () => ViewModel.InvestigationUpdateModel.ExtensionInvestigationId);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(fieldsBuilder => AddDropDownFields(fieldsBuilder, 0, "ExtensionInvestigationId", "Name")));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the SID type selector.
        /// </summary>
        private void RenderSidTypeSelector(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(InvestigationResources.SIDSelectionText, InvestigationResources.SIDSelection, true));
            // GRD and CRT are the values written to SIDType. RenderConsequence enables its drop
            // down only when SIDType equals CRT, the value of the Chart button.
            builder.AddContent(1, SidRadioButton(InvestigationResources.Grid, "GRD", "mr-4"));
            builder.AddContent(2, SidRadioButton(InvestigationResources.Chart, "CRT", null));
            builder.AddContent(3, ValidationMessageFor(() => ViewModel.InvestigationUpdateModel.SIDType));
        }

        /// <summary>
        /// Creates a radio button for a SID type.
        /// </summary>
        private RenderFragment SidRadioButton(string label, string value, string cssClass) => builder =>
        {
            builder.OpenComponent<SfRadioButton<string>>(0);
            builder.AddComponentParameter(1, "Label", label);
            // A group name different from format keeps these buttons independent of the format
            // pair.
            builder.AddComponentParameter(2, "Name", "sid");
            builder.AddComponentParameter(3, "Value", value);
            // Unlike the format buttons, these carry no Disabled parameter, so they are always
            // selectable once shown.
            builder.AddAttribute(4, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, ViewModel.OnSidTypeChanged));
            if (cssClass != null)
            {
                builder.AddComponentParameter(5, "CssClass", cssClass);
            }

            AddBinding(builder, 6, ViewModel.InvestigationUpdateModel.SIDType, sidType => ViewModel.InvestigationUpdateModel.SIDType = sidType, () => ViewModel.InvestigationUpdateModel.SIDType, "Checked");
            builder.CloseComponent();
        };

        /// <summary>
        /// Renders the consequence drop down.
        /// </summary>
        private void RenderConsequence(RenderTreeBuilder builder)
        {
            builder.AddContent(0, LabelContainer(InvestigationResources.ConsequenceText, InvestigationResources.ConsequenceReq));
            builder.OpenComponent<SfDropDownList<Guid?, ConsequenceModel>>(1);
            builder.AddComponentParameter(2, "DataSource", ViewModel.Consequences);
            // The consequence can be chosen only for the Chart SID type. With Grid or no selection
            // the drop down is disabled, but it still shows the bound ConsequenceId and its
            // validation message.
            builder.AddComponentParameter(3, "Enabled", ViewModel.InvestigationUpdateModel.SIDType == "CRT");
            AddBinding(builder, 4, ViewModel.InvestigationUpdateModel.ConsequenceId, value => ViewModel.InvestigationUpdateModel.ConsequenceId = value, () => ViewModel.InvestigationUpdateModel.ConsequenceId);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(fieldsBuilder => AddDropDownFields(fieldsBuilder, 0, "ConsequenceId", "Name")));
            builder.CloseComponent();
            builder.AddContent(8, ValidationMessageFor(() => ViewModel.InvestigationUpdateModel.ConsequenceId));
        }

        /// <summary>
        /// Renders the cancel and save buttons.
        /// </summary>
        private void RenderButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogButton>(0);
            builder.AddComponentParameter(1, "Content", CommonResources.Cancel);
            // Cancel only calls ViewModel.Close. This component never uses ModalDialogReference
            // itself beyond handing it to the view model in InitAsync.
            builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.Close));
            builder.CloseComponent();
            builder.OpenComponent<DialogButton>(3);
            // The primary button reads Create for a new investigation and Save otherwise, but both
            // labels run ViewModel.Save.
            builder.AddComponentParameter(4, "Content", this.CreateNew ? InvestigationResources.Create : CommonResources.Save);
            builder.AddComponentParameter(5, "IsPrimary", true);
            builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.Save));
            builder.CloseComponent();
        }
    }
}
