/*
 * Edits the two answer labels of a toggle question, TrueLabel and FalseLabel, each with a text box
 * and a validation message. Both text boxes bind directly into ViewModel.Question and also report
 * changes to ViewModel.Changed. OnInitialized hands the view model the question and the OnChange
 * callback, and re-renders on its PropertyChanged. OnParametersSet then replaces
 * ViewModel.Question on every parameter update, so the fields follow the parent's current
 * question.
 */
using System.Linq.Expressions;
using Comet.Model.Models.QuestionSet;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Inputs;

namespace Comet.Application.IncidentManagement.Admin.QuestionSet;

[Layout(typeof(MainLayout))]
public class ToggleDetailEditor : ComponentBase
{
    [Inject] private ToggleDetailEditorViewModel ViewModel { get; set; }

    [Parameter]
    public ToggleQuestionModel Question { get; set; }

    [Parameter]
    public EventCallback OnChange { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenElement(4, "p");
        builder.AddMarkupContent(5, "<div class=\"label-container\"><label>Option 1*</label></div>\r\n            ");
        builder.OpenComponent<SfTextBox>(6);
        // ValueChange is a separate event from the ValueChanged binding callback two lines down.
        // Both are wired, so an edit updates TrueLabel and also reaches ViewModel.Changed.
        builder.AddComponentParameter(7, "ValueChange", EventCallback.Factory.Create<ChangedEventArgs>(this, ViewModel.Changed));
        builder.AddComponentParameter(8, "Value", ViewModel.Question.TrueLabel);
        builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.Question.TrueLabel = value));
        builder.AddComponentParameter(10, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Question.TrueLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\r\n            ");
        builder.OpenComponent<ValidationMessage<string>>(12);
        builder.AddComponentParameter(13, "For", (Expression<Func<string>>)(() => ViewModel.Question.TrueLabel));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(14, "\r\n    ");

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "col");
        builder.OpenElement(17, "p");
        builder.AddMarkupContent(18, "<div class=\"label-container\"><label>Option 2*</label></div>\r\n            ");
        builder.OpenComponent<SfTextBox>(19);
        // Same pairing as Option 1, so an edit to either label reaches ViewModel.Changed.
        builder.AddComponentParameter(20, "ValueChange", EventCallback.Factory.Create<ChangedEventArgs>(this, ViewModel.Changed));
        builder.AddComponentParameter(21, "Value", ViewModel.Question.FalseLabel);
        builder.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.Question.FalseLabel = value));
        builder.AddComponentParameter(23, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.Question.FalseLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(24, "\r\n            ");
        builder.OpenComponent<ValidationMessage<string>>(25);
        builder.AddComponentParameter(26, "For", (Expression<Func<string>>)(() => ViewModel.Question.FalseLabel));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        // Init sees only the first Question and OnChange. Later Question values arrive through
        // OnParametersSet, but a new OnChange is not passed on.
        ViewModel.Init(Question, OnChange);
    }

    protected override void OnParametersSet()
    {
        // On first render this repeats the value Init received; afterwards it is how a new
        // question from the parent reaches the view model.
        ViewModel.Question = Question;
    }
}
