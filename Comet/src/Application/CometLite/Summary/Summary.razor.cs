/*
 * Renders a routable Blazor page, built by hand in C# render-tree code, that shows and edits one
 * investigation's summary through an injected view model. OnInitializedAsync subscribes to the
 * view model's PropertyChanged so any change there re-renders the page, then loads the
 * investigation named by the route id. Until the view model reports the investigation as loaded,
 * only a style block is emitted. After that, an EditForm bound to the view model's EditContext
 * holds a details card (header buttons plus fields) and three rich-text cards. Every input writes
 * edits into ViewModel.Investigation through a setter and persists them through
 * ViewModel.SaveField, and ViewModel.IsEdit decides whether each input is enabled. Dispose hands
 * clean-up to the view model.
 */
using Comet.Common;
using Comet.Common.Constants;
using Comet.Model.Location;
using Comet.Model.Tag;
using Comet.Resources.InvestigateModule.Investigation.SummaryLite;
using Comet.Shared.Components.AutoSaveTextField;
using Comet.Shared.Components.CategoryMultiSelect;
using Comet.Shared.Components.Locations;
using Comet.Shared.Components.Spinner;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.SplitButtons;
using System.ComponentModel;
using System.Linq.Expressions;
using static Comet.Common.Constants.FormatConstants;
using FloatLabelType = Syncfusion.Blazor.Inputs.FloatLabelType;

namespace Comet.Application.CometLite.Summary
{
    /// <summary>
    /// The route's guid constraint means only URLs whose last segment parses as a Guid reach this
    /// page; that value is bound to InvestigationId.
    /// </summary>
    [HasInvestigationPermissions]
    [Route("/summary-lite/{InvestigationId:guid}")]
    [Layout(typeof(CometLiteLayout))]
    public class Summary : ComponentBase, IDisposable
    {
        /// <summary>
        /// Font Awesome info icon placed inside every tooltip that RenderInfoTooltip builds.
        /// </summary>
        private const string InfoIconMarkup = "<i class=\"fas fa-info-circle info-icon mr-2\"></i>";
        /// <summary>
        /// Empty div with top margin, emitted between consecutive cards to space them vertically.
        /// </summary>
        private const string CardSpacerMarkup = "<div class=\"mt-3\"></div>";

        /// <summary>
        /// Holds all page state: the loaded investigation, lookup lists, edit and button flags, and
        /// the save and close/reopen actions. Every render reads from it.
        /// </summary>
        [Inject]
        private SummaryLiteViewModel ViewModel { get; set; }
        /// <summary>
        /// Filled from the guid route segment and passed once to ViewModel.InitAsync during
        /// initialization.
        /// </summary>
        [Parameter] public Guid InvestigationId { get; set; }

        /// <summary>
        /// Subscribes before loading so that property changes raised while InitAsync runs also
        /// trigger a re-render.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += new PropertyChangedEventHandler((sender, e) =>
            {
                // PropertyChanged may be raised outside the renderer's synchronization context, so
                // StateHasChanged is marshalled through InvokeAsync instead of being called
                // directly.
                InvokeAsync(StateHasChanged);
            });

            // While this await is pending Blazor can already render once; InvestigationLoaded is
            // then false, so that first render contains only the style block.
            await ViewModel.InitAsync(InvestigationId);

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Sequence numbers here are fixed per source position, which is what Blazor's diffing
        /// relies on. The helper methods below wrap their output in regions so that they can
        /// restart numbering at 0 without clashing with the caller's numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Nothing that reads ViewModel.Investigation may render before this flag is set,
            // because the form dereferences the investigation on every field.
            if (ViewModel.InvestigationLoaded)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "mt-4 content-scrolling-container summary-container");
                builder.OpenComponent<EditForm>(2);
                builder.AddComponentParameter(3, "EditContext", ViewModel.EditContext);
                // The EditForm supplies an EditContext to its child content, but it is ignored
                // here. The form is always built from ViewModel's own state, and that is the same
                // EditContext passed as the parameter above.
                builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => RenderForm(formBuilder)));
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Emitted whether or not the investigation has loaded. It forces black text on
            // disabled inputs and on card paragraphs so read-only values stay legible.
            builder.AddMarkupContent(5, "<style>\r\n    input:disabled {\r\n        color: #000000\r\n    }\r\n\r\n    .e-content > p {\r\n        color: #000000\r\n    }\r\n</style>");
        }

        /// <summary>
        /// DataAnnotationsValidator comes first so the ValidationMessage components inside the
        /// fields can show data-annotation errors from the shared EditContext.
        /// </summary>
        private void RenderForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenComponent<SfCard>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(3);
                // The card header has a title plus child content; the child content holds the
                // state-dependent buttons rendered by RenderHeaderButtons.
                cardBuilder.AddComponentParameter(4, "Title", SummaryLite.SummaryForm);
                cardBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(headerBuilder => RenderHeaderButtons(headerBuilder)));
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<CardContent>(6);
                cardBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(contentBuilder => RenderFormFields(contentBuilder)));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // The three rich-text cards that follow differ only in their tooltip, title, save
            // field name, current value and setter. The field name string is what SaveField
            // receives, so it must match the investigation property the setter writes.
            builder.AddMarkupContent(8, CardSpacerMarkup);
            RenderRichTextCard(builder, 9,
                SummaryLite.IncidentSummaryBackgroundInformationText,
                SummaryLite.IncidentSummaryBackgroundInformation,
                "BackgroundInfo",
                ViewModel.Investigation.BackgroundInfo,
                value => ViewModel.Investigation.BackgroundInfo = value);

            builder.AddMarkupContent(10, CardSpacerMarkup);
            RenderRichTextCard(builder, 11,
                SummaryLite.IncidentFindingsText,
                SummaryLite.IncidentFindingsReq,
                "Summary",
                ViewModel.Investigation.Summary,
                value => ViewModel.Investigation.Summary = value);

            builder.AddMarkupContent(12, CardSpacerMarkup);
            RenderRichTextCard(builder, 13,
                SummaryLite.LatentIssuesSummaryText,
                SummaryLite.LatentIssuesSummary,
                "Issues",
                ViewModel.Investigation.Issues,
                value => ViewModel.Investigation.Issues = value);
        }

        /// <summary>
        /// Shows exactly one of three states: a spinner while button states load; in edit mode, the
        /// close button only when ShowCloseButton is set; outside edit mode, the reopen button only
        /// when reopening is allowed and approval is not being shown. Any other combination renders
        /// no button.
        /// </summary>
        private void RenderHeaderButtons(RenderTreeBuilder builder)
        {
            if (!ViewModel.ButtonStatesLoaded)
            {
                builder.OpenComponent<CometInlineSpinner>(0);
                builder.AddComponentParameter(1, "IsPrimary", true);
                builder.CloseComponent();
            }
            else if (ViewModel.IsEdit)
            {
                if (ViewModel.ShowCloseButton)
                {
                    // A progress button whose click calls ViewModel.CloseInvestigation. Its text
                    // comes from CloseButtonContent, so the view model decides the wording.
                    builder.OpenComponent<SfProgressButton>(2);
                    builder.AddComponentParameter(3, "CssClass", "mr-2");
                    builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CloseInvestigation));
                    builder.AddComponentParameter(5, "IsPrimary", true);
                    builder.AddComponentParameter(6, "Content", ViewModel.CloseButtonContent);
                    builder.CloseComponent();
                }
            }
            else if (ViewModel.CanReopenInvestigation && !ViewModel.ShowApproval)
            {
                // Clicking calls ViewModel.ReOpenInvestigation; the visible text is the
                // ReOpenInvestigation resource string.
                builder.OpenComponent<SfButton>(7);
                builder.AddComponentParameter(8, "CssClass", "reopen-button");
                builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ReOpenInvestigation));
                builder.AddComponentParameter(10, "IsPrimary", true);
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(12, SummaryLite.ReOpenInvestigation);
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Lays out two Bootstrap half-width columns inside one row. The left column holds case
        /// number, name, location, type and categories; the right column holds the three dates and
        /// the tags.
        /// </summary>
        private void RenderFormFields(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-md-6");

            builder.OpenElement(4, "p");
            // Case number is locked both outside edit mode and whenever the investigation came
            // from a case (FromCase). In the FromCase situation the label also shows an info
            // tooltip saying the value cannot be edited.
            RenderFieldLabel(builder, 5, SummaryLite.IncidentCaseNumber, "label-font-size", ViewModel.Investigation.FromCase);
            RenderSingleLineField(builder, 6, "CaseNumber",
                !ViewModel.IsEdit || ViewModel.Investigation.FromCase,
                ViewModel.Investigation.CaseNumber,
                value => ViewModel.Investigation.CaseNumber = value);
            RenderValidationMessage(builder, 7, () => ViewModel.Investigation.CaseNumber);
            builder.CloseElement();

            builder.OpenElement(8, "p");
            // Name is read-only only outside edit mode; its label never shows the read-only hint.
            RenderFieldLabel(builder, 9, SummaryLite.InvestigationNameReq, "label-font-size", false);
            RenderSingleLineField(builder, 10, "Name",
                !ViewModel.IsEdit,
                ViewModel.Investigation.Name,
                value => ViewModel.Investigation.Name = value);
            RenderValidationMessage(builder, 11, () => ViewModel.Investigation.Name);
            builder.CloseElement();

            builder.OpenElement(12, "p");
            // Unlike the other fields, a location change is not written straight into the
            // investigation. It goes to ViewModel.OnLocationChange, which receives the new
            // nullable Guid.
            builder.OpenComponent<LocationSelector>(13);
            builder.AddComponentParameter(14, "SelectedLocationId", ViewModel.Investigation.LocationId);
            builder.AddComponentParameter(15, "Locations", (IEnumerable<LocationModel>)ViewModel.Locations);
            builder.AddComponentParameter(16, "Enabled", ViewModel.IsEdit);
            builder.AddComponentParameter(17, "Placeholder", SummaryLite.LocationReq);
            builder.AddComponentParameter(18, "SelectedLocationIdChanged", EventCallback.Factory.Create<Guid?>(this, ViewModel.OnLocationChange));
            builder.CloseComponent();
            RenderValidationMessage(builder, 19, () => ViewModel.Investigation.LocationId);
            builder.CloseElement();

            builder.OpenElement(20, "p");
            // Two callbacks are used on purpose. ValueChanged keeps Investigation.Type in sync for
            // binding and validation, while the nested ValueChange event persists the chosen key
            // through SaveField("Type").
            builder.OpenComponent<SfDropDownList<string, IncidentTypeConstant.IncidentType>>(21);
            builder.AddComponentParameter(22, "ShowClearButton", false);
            builder.AddComponentParameter(23, "Placeholder", SummaryLite.TypeReq);
            builder.AddComponentParameter(24, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(25, "DataSource", IncidentTypeConstant.GetValuesAndDescriptionsToList);
            builder.AddComponentParameter(26, "Enabled", ViewModel.IsEdit);
            builder.AddComponentParameter(27, "Value", ViewModel.Investigation.Type);
            builder.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => ViewModel.Investigation.Type = value));
            builder.AddComponentParameter(29, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Investigation.Type));
            builder.AddAttribute(30, "ChildContent", (RenderFragment)(dropDownBuilder =>
            {
                dropDownBuilder.OpenComponent<DropDownListEvents<string, IncidentTypeConstant.IncidentType>>(31);
                dropDownBuilder.AddComponentParameter(32, "ValueChange",
                    EventCallback.Factory.Create<ChangeEventArgs<string, IncidentTypeConstant.IncidentType>>(this,
                        args => ViewModel.SaveField<string>("Type", args.Value)));
                dropDownBuilder.CloseComponent();

                // The list shows each item's Value member as its text and stores its Key member,
                // so Investigation.Type holds the key, not the displayed description.
                dropDownBuilder.OpenComponent<DropDownListFieldSettings>(33);
                dropDownBuilder.AddComponentParameter(34, "Text", "Value");
                dropDownBuilder.AddComponentParameter(35, "Value", "Key");
                dropDownBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            RenderValidationMessage(builder, 36, () => ViewModel.Investigation.Type);
            builder.CloseElement();

            builder.OpenElement(37, "p");
            RenderFieldLabel(builder, 38, SummaryLite.Categories, null, false);
            // Categories take their change handler from the view model and receive the current
            // incident type, so the options available depend on the type chosen above.
            builder.OpenComponent<CategoryMultiSelect>(39);
            builder.AddComponentParameter(40, "Value", ViewModel.Investigation.CategoryIds);
            builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<List<Guid>>(this, ViewModel.OnCategoriesChange));
            builder.AddComponentParameter(42, "IncidentType", ViewModel.Investigation.Type);
            // The category picker stays disabled until an incident type exists, as well as outside
            // edit mode.
            builder.AddComponentParameter(43, "Disabled", !ViewModel.IsEdit || ViewModel.Investigation.Type == null);
            builder.CloseComponent();
            RenderValidationMessage(builder, 44, () => ViewModel.Investigation.CategoryIds);
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "col-md-6");

            builder.OpenElement(47, "p");
            // The three date pickers form a chain: incident date ≤ investigation start date ≤
            // completion date. For example, with incident date the 3rd and start date the 10th,
            // this picker cannot choose after the 10th, and the next one cannot choose before the
            // 3rd.
            builder.OpenComponent<SfDatePicker<DateTime>>(48);
            // AllowEdit false blocks typing, so dates can only come from the calendar, within the
            // Min/Max bounds.
            builder.AddComponentParameter(49, "AllowEdit", false);
            builder.AddComponentParameter(50, "Max", ViewModel.Investigation.InvestigationDate);
            builder.AddComponentParameter(51, "Format", DateFormat);
            builder.AddComponentParameter(52, "Placeholder", SummaryLite.IncidentDateReq);
            builder.AddComponentParameter(53, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(54, "Enabled", ViewModel.IsEdit);
            builder.AddComponentParameter(55, "Value", ViewModel.Investigation.IncidentDate);
            builder.AddComponentParameter(56, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, (DateTime value) => ViewModel.Investigation.IncidentDate = value));
            builder.AddComponentParameter(57, "ValueExpression", (Expression<Func<DateTime>>)(() => ViewModel.Investigation.IncidentDate));
            builder.AddAttribute(58, "ChildContent", (RenderFragment)(pickerBuilder =>
            {
                pickerBuilder.OpenComponent<DatePickerEvents<DateTime>>(59);
                pickerBuilder.AddComponentParameter(60, "ValueChange",
                    EventCallback.Factory.Create<ChangedEventArgs<DateTime>>(this,
                        args => ViewModel.SaveField<DateTime>("IncidentDate", args.Value)));
                pickerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            RenderValidationMessage(builder, 61, () => ViewModel.Investigation.IncidentDate);
            builder.CloseElement();

            builder.OpenElement(62, "p");
            builder.OpenComponent<SfDatePicker<DateTime>>(63);
            builder.AddComponentParameter(64, "Min", ViewModel.Investigation.IncidentDate);
            // When there is no completion date yet, DateTime.MaxValue removes the upper bound on
            // the start date.
            builder.AddComponentParameter(65, "Max", ViewModel.Investigation.CompletionDate ?? DateTime.MaxValue);
            builder.AddComponentParameter(66, "AllowEdit", false);
            builder.AddComponentParameter(67, "Format", DateFormat);
            builder.AddComponentParameter(68, "Placeholder", SummaryLite.InvestigationStartDateReq);
            builder.AddComponentParameter(69, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(70, "Enabled", ViewModel.IsEdit);
            builder.AddComponentParameter(71, "Value", ViewModel.Investigation.InvestigationDate);
            builder.AddComponentParameter(72, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, (DateTime value) => ViewModel.Investigation.InvestigationDate = value));
            builder.AddComponentParameter(73, "ValueExpression", (Expression<Func<DateTime>>)(() => ViewModel.Investigation.InvestigationDate));
            builder.AddAttribute(74, "ChildContent", (RenderFragment)(pickerBuilder =>
            {
                pickerBuilder.OpenComponent<DatePickerEvents<DateTime>>(75);
                pickerBuilder.AddComponentParameter(76, "ValueChange",
                    EventCallback.Factory.Create<ChangedEventArgs<DateTime>>(this,
                        args => ViewModel.SaveField<DateTime>("InvestigationDate", args.Value)));
                pickerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            RenderValidationMessage(builder, 77, () => ViewModel.Investigation.InvestigationDate);
            builder.CloseElement();

            builder.OpenElement(78, "p");
            // Completion date is nullable. Its clear button lets a user set it back to null, which
            // in turn lifts the start date's upper bound.
            builder.OpenComponent<SfDatePicker<DateTime?>>(79);
            // The only constraint here is the lower bound of the start date; no maximum is set.
            builder.AddComponentParameter(80, "Min", ViewModel.Investigation.InvestigationDate);
            builder.AddComponentParameter(81, "Format", DateFormat);
            builder.AddComponentParameter(82, "ShowClearButton", true);
            builder.AddComponentParameter(83, "StrictMode", true);
            builder.AddComponentParameter(84, "Placeholder", SummaryLite.CompletionDateReq);
            builder.AddComponentParameter(85, "FloatLabelType", FloatLabelType.Always);
            builder.AddComponentParameter(86, "Enabled", ViewModel.IsEdit);
            builder.AddComponentParameter(87, "Value", ViewModel.Investigation.CompletionDate);
            builder.AddComponentParameter(88, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, (DateTime? value) => ViewModel.Investigation.CompletionDate = value));
            builder.AddComponentParameter(89, "ValueExpression", (Expression<Func<DateTime?>>)(() => ViewModel.Investigation.CompletionDate));
            builder.AddAttribute(90, "ChildContent", (RenderFragment)(pickerBuilder =>
            {
                pickerBuilder.OpenComponent<DatePickerEvents<DateTime?>>(91);
                pickerBuilder.AddComponentParameter(92, "ValueChange",
                    EventCallback.Factory.Create<ChangedEventArgs<DateTime?>>(this,
                        args => ViewModel.SaveField<DateTime?>("CompletionDate", args.Value)));
                pickerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            RenderValidationMessage(builder, 93, () => ViewModel.Investigation.CompletionDate);
            builder.CloseElement();

            builder.OpenElement(94, "p");
            // The label's for attribute matches the multiselect ID set below, which associates the
            // label with that control.
            builder.OpenElement(95, "label");
            builder.AddAttribute(96, "for", "TagsSelect");
            builder.AddAttribute(97, "class", "multiselect-label");
            builder.AddContent(98, SummaryLite.Tags);
            builder.CloseElement();
            // The multiselect binds an array of tag Guids, and its items come from ViewModel.Tags.
            builder.OpenComponent<SfMultiSelect<Guid[], TagModel>>(99);
            builder.AddComponentParameter(100, "ShowClearButton", true);
            builder.AddComponentParameter(101, "ID", "TagsSelect");
            builder.AddComponentParameter(102, "DataSource", (IEnumerable<TagModel>)ViewModel.Tags);
            builder.AddComponentParameter(103, "Enabled", ViewModel.IsEdit);
            builder.AddComponentParameter(104, "Value", ViewModel.Investigation.TagIds);
            builder.AddComponentParameter(105, "ValueChanged", EventCallback.Factory.Create<Guid[]>(this, (Guid[] value) => ViewModel.Investigation.TagIds = value));
            builder.AddComponentParameter(106, "ValueExpression", (Expression<Func<Guid[]>>)(() => ViewModel.Investigation.TagIds));
            builder.AddAttribute(107, "ChildContent", (RenderFragment)(selectBuilder =>
            {
                // Each tag shows its Name and contributes its TagId to the selected Guid array.
                selectBuilder.OpenComponent<MultiSelectFieldSettings>(108);
                selectBuilder.AddComponentParameter(109, "Text", "Name");
                selectBuilder.AddComponentParameter(110, "Value", "TagId");
                selectBuilder.CloseComponent();

                selectBuilder.OpenComponent<MultiSelectEvents<Guid[], TagModel>>(111);
                // As with the other pickers, ValueChanged updates the investigation locally while
                // this event persists the array through SaveField("TagIds").
                selectBuilder.AddComponentParameter(112, "ValueChange",
                    EventCallback.Factory.Create<MultiSelectChangeEventArgs<Guid[]>>(this,
                        args => ViewModel.SaveField<Guid[]>("TagIds", args.Value)));
                selectBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            RenderValidationMessage(builder, 113, () => ViewModel.Investigation.TagIds);
            builder.CloseElement();

            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Wraps the label in a label-container div. When showReadonlyHint is true, an info tooltip
        /// is placed before the label, and a null labelClass leaves the label without a class
        /// attribute.
        /// </summary>
        private void RenderFieldLabel(RenderTreeBuilder builder, int sequence, string text, string labelClass, bool showReadonlyHint)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "label-container");
            if (showReadonlyHint)
            {
                RenderInfoTooltip(builder, 2, SummaryLite.CanNotBeEdited);
            }
            builder.OpenElement(3, "label");
            if (labelClass != null)
            {
                builder.AddAttribute(4, "class", labelClass);
            }
            builder.AddContent(5, text);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Single-line auto-save text field. OnSave receives whatever
        /// ViewModel.SaveField&lt;string&gt;(fieldName) returns, so saving is tied to fieldName,
        /// while keystroke values go through setValue into the investigation.
        /// </summary>
        private void RenderSingleLineField(RenderTreeBuilder builder, int sequence, string fieldName, bool isReadonly, string value, Action<string> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<AutoSaveTextField>(0);
            // This single-argument SaveField overload is evaluated on every render, and its result
            // is handed to the text field; it is not called on save here.
            builder.AddComponentParameter(1, "OnSave", ViewModel.SaveField<string>(fieldName));
            builder.AddComponentParameter(2, "Readonly", isReadonly);
            builder.AddComponentParameter(3, "SingleLine", true);
            builder.AddComponentParameter(4, "Value", value);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds a full card with a tooltip-decorated header and a full-width rich-text auto-save
        /// field. Read-only state comes from IsEdit alone, unlike RenderSingleLineField, which
        /// takes it from the caller.
        /// </summary>
        private void RenderRichTextCard(RenderTreeBuilder builder, int sequence, string tooltip, string title, string fieldName, string value, Action<string> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<SfCard>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(2);
                cardBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenElement(4, "div");
                    headerBuilder.AddAttribute(5, "class", "e-card-header-caption");
                    headerBuilder.OpenElement(6, "div");
                    headerBuilder.AddAttribute(7, "class", "card-header-tooltip-container");
                    // The tooltip icon sits just before the title inside the header's tooltip
                    // container div.
                    RenderInfoTooltip(headerBuilder, 8, tooltip);
                    headerBuilder.OpenElement(9, "span");
                    headerBuilder.AddAttribute(10, "class", "e-card-header-title");
                    headerBuilder.AddContent(11, title);
                    headerBuilder.CloseElement();
                    headerBuilder.CloseElement();
                    headerBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<CardContent>(12);
                cardBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenElement(14, "div");
                    contentBuilder.AddAttribute(15, "class", "row");
                    contentBuilder.OpenElement(16, "div");
                    contentBuilder.AddAttribute(17, "class", "col-md-12");
                    // Set up like RenderSingleLineField's field, except that RichTextEditor
                    // replaces SingleLine.
                    contentBuilder.OpenComponent<AutoSaveTextField>(18);
                    contentBuilder.AddComponentParameter(19, "OnSave", ViewModel.SaveField<string>(fieldName));
                    contentBuilder.AddComponentParameter(20, "Readonly", !ViewModel.IsEdit);
                    contentBuilder.AddComponentParameter(21, "RichTextEditor", true);
                    contentBuilder.AddComponentParameter(22, "Value", value);
                    contentBuilder.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                    contentBuilder.CloseComponent();
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Static because it touches no instance state. The tooltip content is the hover text, and
        /// the child content is the fixed info icon markup.
        /// </summary>
        private static void RenderInfoTooltip(RenderTreeBuilder builder, int sequence, string content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<SfTooltip>(0);
            builder.AddComponentParameter(1, "Content", content);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(tooltipBuilder =>
            {
                tooltipBuilder.AddMarkupContent(3, InfoIconMarkup);
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The For expression must point at the same investigation property the input binds to.
        /// That way the ValidationMessage finds the field's messages in the shared EditContext.
        /// </summary>
        private static void RenderValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<ValidationMessage<TValue>>(0);
            builder.AddComponentParameter(1, "For", field);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// SuppressFinalize is called first, then the injected view model is disposed together with
        /// the page.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);

            ViewModel.Dispose();
        }
    }
}
