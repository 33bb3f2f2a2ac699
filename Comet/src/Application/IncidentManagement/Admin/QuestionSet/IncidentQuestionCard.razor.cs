/*
 * Renders one editable card in a question-set admin list. It shows a header with a grip icon and
 * delete button, then fields for the question text, guidance and answer type. Below these sits a
 * detail editor chosen by the question's runtime type. The markup is built directly in
 * BuildRenderTree, while behaviour sits in the injected IncidentQuestionCardViewModel.
 * OnInitialized wires the view model's PropertyChanged to a re-render and hands it the parent's
 * callbacks. OnParametersSet then passes each Question to the view model before rendering.
 */
using System.Linq.Expressions;
using Comet.Common.Constants;
using Comet.Common.Helpers;
using Comet.Model.Models.QuestionSet;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.IncidentManagement.Admin.QuestionSet;

[Layout(typeof(MainLayout))]
public class IncidentQuestionCard : ComponentBase
{
    /// <summary>
    /// Attribute name added to the elements built here. The same name is also written inline in the
    /// markup strings below, so both must change together.
    /// </summary>
    private const string ScopeAttribute = "b-7rk12ljd76";

    [Inject] private IncidentQuestionCardViewModel ViewModel { get; set; }

    [Parameter]
    public QuestionModel Question { get; set; }

    [Parameter]
    public EventCallback<QuestionModel> OnDelete { get; set; }

    [Parameter]
    public EventCallback<(string, QuestionModel)> OnChangeType { get; set; }

    /// <summary>
    /// Sequence numbers are fixed literals because the renderer diffs successive trees by them.
    /// Each call site needs its own number, in increasing order, and none may be computed at run
    /// time.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex");
        builder.AddAttribute(5, ScopeAttribute);
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "grab-icon");
        builder.AddAttribute(8, ScopeAttribute);
        builder.OpenComponent<SfIcon>(9);
        builder.AddComponentParameter(10, "IconCss", "fas fa-grip-vertical");
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n        <div class=\"flex-grow-1\" b-7rk12ljd76></div>\r\n        ");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, ScopeAttribute);
        builder.OpenComponent<SfButton>(14);
        builder.AddComponentParameter(15, "CssClass", "e-link primary-color e-small");
        builder.AddComponentParameter(16, "IconCss", "far fa-trash");
        // The EventCallback uses this as receiver, so the card re-renders after ViewModel.Delete
        // completes.
        builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Delete));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(18, "\r\n    ");

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "row");
        // The row is marked draggable, yet its dragstart is both stopped from bubbling and
        // default-prevented. A drag begun over the inputs therefore neither starts a native drag
        // nor reaches handlers on parent elements.
        builder.AddAttribute(21, "draggable", "true");
        builder.AddEventStopPropagationAttribute(22, "ondragstart", true);
        builder.AddEventPreventDefaultAttribute(23, "ondragstart", true);
        builder.AddAttribute(24, ScopeAttribute);

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "col-5");
        builder.AddAttribute(27, ScopeAttribute);
        builder.OpenElement(28, "p");
        builder.AddAttribute(29, ScopeAttribute);
        builder.AddMarkupContent(30, "<div class=\"label-container\" b-7rk12ljd76><label b-7rk12ljd76>Question*</label></div>\r\n                ");
        builder.OpenComponent<SfTextBox>(31);
        builder.AddComponentParameter(32, "Placeholder", "Question");
        builder.AddComponentParameter(33, "Multiline", true);
        // Value, ValueChanged and ValueExpression together form a two-way binding. Edits are
        // written straight into Question.Name, and the expression identifies that field to the
        // enclosing EditContext.
        builder.AddComponentParameter(34, "Value", Question.Name);
        builder.AddComponentParameter(35, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Question.Name = value));
        builder.AddComponentParameter(36, "ValueExpression", (Expression<Func<string>>)(() => Question.Name));
        builder.CloseComponent();
        builder.AddMarkupContent(37, "\r\n                ");
        builder.OpenComponent<ValidationMessage<string>>(38);
        // ValidationMessage reads messages from the cascading EditContext for the object and
        // member named by this expression, and needs such an EditContext to be present.
        builder.AddComponentParameter(39, "For", (Expression<Func<string>>)(() => ViewModel.Question.Name));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(40, "\r\n        ");

        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "col-5");
        builder.AddAttribute(43, ScopeAttribute);
        builder.OpenElement(44, "p");
        builder.AddAttribute(45, ScopeAttribute);
        builder.AddMarkupContent(46, "<div class=\"label-container\" b-7rk12ljd76><label b-7rk12ljd76>Guidance*</label></div>\r\n                ");
        builder.OpenComponent<SfTextBox>(47);
        builder.AddComponentParameter(48, "Placeholder", "Guidance");
        builder.AddComponentParameter(49, "Multiline", true);
        builder.AddComponentParameter(50, "Value", Question.Description);
        builder.AddComponentParameter(51, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Question.Description = value));
        builder.AddComponentParameter(52, "ValueExpression", (Expression<Func<string>>)(() => Question.Description));
        builder.CloseComponent();
        builder.AddMarkupContent(53, "\r\n                ");
        builder.OpenComponent<ValidationMessage<string>>(54);
        builder.AddComponentParameter(55, "For", (Expression<Func<string>>)(() => ViewModel.Question.Description));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(56, "\r\n        ");

        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "col-2");
        builder.AddAttribute(59, ScopeAttribute);

        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "row");
        builder.AddAttribute(62, ScopeAttribute);
        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "col");
        builder.AddAttribute(65, ScopeAttribute);
        builder.OpenElement(66, "p");
        builder.AddAttribute(67, ScopeAttribute);
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "label-container");
        builder.AddAttribute(70, ScopeAttribute);
        builder.OpenComponent<SfTooltip>(71);
        // ContentTemplate is the popup body, and ChildContent is the info icon the tooltip
        // attaches to.
        builder.AddAttribute(72, "ContentTemplate", (RenderFragment)(tooltipBuilder =>
        {
            tooltipBuilder.AddMarkupContent(73, "<div b-7rk12ljd76><b b-7rk12ljd76>Toggle</b>: can be answered using 1 of the 2 options you define. We recommend binary options such as: yes/no, true/false.</div>\r\n                                    ");
            tooltipBuilder.AddMarkupContent(74, "<div b-7rk12ljd76><b b-7rk12ljd76>Text</b>: can be answered with a text of max. 255 characters.</div>\r\n                                    ");
            tooltipBuilder.AddMarkupContent(75, "<div b-7rk12ljd76><b b-7rk12ljd76>Date</b>: can be answered with a date.</div>\r\n                                    ");
            tooltipBuilder.AddMarkupContent(76, "<div b-7rk12ljd76><b b-7rk12ljd76>Dropdown</b>: can be answered with a value from the Data Set selected.</div>\r\n                                    ");
            tooltipBuilder.AddMarkupContent(77, "<div b-7rk12ljd76><b b-7rk12ljd76>Number</b>: can be answered with a number.</div>");
        }));
        builder.AddAttribute(78, "ChildContent", (RenderFragment)(iconBuilder =>
        {
            iconBuilder.AddMarkupContent(79, "<i class=\"fas fa-info-circle info-icon mr-2\" b-7rk12ljd76></i>");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(80, "\r\n                            ");
        builder.AddMarkupContent(81, "<label b-7rk12ljd76>Answer Type</label>");
        builder.CloseElement();
        builder.AddMarkupContent(82, "\r\n                        ");
        builder.OpenComponent<SfDropDownList<string, LookupItem<string>>>(83);
        // DropDownListFieldSettings below maps each LookupItem's Value and Text properties to the
        // list's value and display text.
        builder.AddComponentParameter(84, "DataSource", (IEnumerable<LookupItem<string>>)QuestionTypeConstant.GetQuestionTypes());
        builder.AddComponentParameter(85, "Value", ViewModel.Question.Type);
        // Unlike the text boxes, a new answer type is not assigned here. It is routed to
        // OnQuestionTypeChanged, so the view model decides how the change is applied.
        builder.AddComponentParameter(86, "ValueChanged", EventCallback.Factory.Create<string>(this, ViewModel.OnQuestionTypeChanged));
        builder.AddAttribute(87, "ChildContent", (RenderFragment)(fieldsBuilder =>
        {
            fieldsBuilder.OpenComponent<DropDownListFieldSettings>(88);
            fieldsBuilder.AddComponentParameter(89, "Value", "Value");
            fieldsBuilder.AddComponentParameter(90, "Text", "Text");
            fieldsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(91, "\r\n            ");

        builder.OpenElement(92, "div");
        builder.AddAttribute(93, "class", "row");
        builder.AddAttribute(94, ScopeAttribute);
        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "class", "col");
        builder.AddAttribute(97, ScopeAttribute);
        // Picks the detail editor by runtime type; any other question type leaves this column
        // empty. The branches use different sequence numbers, so switching type puts a fresh
        // component in place instead of reusing the previous one.
        if (ViewModel.Question is ToggleQuestionModel toggleQuestion)
        {
            builder.OpenComponent<ToggleDetailEditor>(98);
            builder.AddComponentParameter(99, "Question", toggleQuestion);
            builder.CloseComponent();
        }
        else if (ViewModel.Question is DropdownQuestionModel dropdownQuestion)
        {
            builder.OpenComponent<DropdownDetailEditor>(100);
            builder.AddComponentParameter(101, "Question", dropdownQuestion);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // InvokeAsync puts the re-render on the renderer's dispatcher, since PropertyChanged may
        // be raised from code not running there.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        // The callbacks are handed over once. If the parent later supplies different OnDelete or
        // OnChangeType values, they are not passed on.
        ViewModel.Init(OnDelete, OnChangeType);
    }

    protected override void OnParametersSet()
    {
        // Runs after OnInitialized on first render, and again whenever the parent re-renders with
        // parameters, passing the current Question each time.
        ViewModel.OnParametersSet(Question);
    }
}
