/*
 * Renders, in code, the picker that sets which data set a dropdown question uses. It builds a
 * filterable Syncfusion dropdown of the injected view model's data sets, grouped by incident type,
 * plus a validation message. Both are bound to the view model's Question.DataSetId rather than to
 * the Question parameter. On first load the component subscribes to the view model's
 * PropertyChanged so any change re-renders it, then hands the question and OnChange callback to
 * InitAsync. After that, and on every later parameter update, OnParametersSet copies the Question
 * parameter into the view model.
 */
using System.Linq.Expressions;
using Comet.Model.Models.DataSet;
using Comet.Model.Models.QuestionSet;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.DropDowns;

namespace Comet.Application.IncidentManagement.Admin.QuestionSet
{
    [Layout(typeof(Comet.Shared.MainLayout))]
    public class DropdownDetailEditor : ComponentBase
    {
        /// <summary>
        /// Rendering reads the question from this view model, never from the Question parameter
        /// directly, so the two must be kept in step by OnParametersSet.
        /// </summary>
        [Inject] private DropdownDetailEditorViewModel ViewModel { get; set; }

        [Parameter] public DropdownQuestionModel Question { get; set; }

        [Parameter] public EventCallback OnChange { get; set; }

        /// <summary>
        /// Sequence numbers are literal and fixed per call site, which lets Blazor's diff match
        /// frames between renders; reusing or computing them would break that matching.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");
            builder.OpenElement(4, "p");

            // While the view model has no question, only the empty row/col/p wrappers are
            // rendered.
            if (ViewModel.Question != null)
            {
                builder.OpenComponent<SfDropDownList<Guid, DataSetModel>>(5);
                builder.AddComponentParameter(6, "Placeholder", "Select a Data Set");
                builder.AddComponentParameter(7, "AllowFiltering", true);
                builder.AddComponentParameter(8, "DataSource", ViewModel.DataSets);
                // Value, ValueChanged and ValueExpression together form a two-way binding: the
                // selection is written straight into the question model, and the expression
                // identifies the field for the edit context.
                builder.AddComponentParameter(9, "Value", ViewModel.Question.DataSetId);
                builder.AddComponentParameter(10, "ValueChanged",
                    EventCallback.Factory.Create<Guid>(this, value => ViewModel.Question.DataSetId = value));
                builder.AddComponentParameter(11, "ValueExpression",
                    (Expression<Func<Guid>>)(() => ViewModel.Question.DataSetId));
                // The field settings name DataSetModel properties by string: items are grouped by
                // IncidentTypeDescription, keyed by DataSetId and labelled by Name, so renaming
                // those properties breaks the list without a compile error.
                builder.AddAttribute(12, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.OpenComponent<DropDownListFieldSettings>(13);
                    childBuilder.AddComponentParameter(14, "GroupBy", "IncidentTypeDescription");
                    childBuilder.AddComponentParameter(15, "Value", "DataSetId");
                    childBuilder.AddComponentParameter(16, "Text", "Name");
                    childBuilder.CloseComponent();

                    // Besides the binding above, the full Syncfusion change event (old and new
                    // item) is passed to the view model's ValueChanged handler.
                    childBuilder.OpenComponent<DropDownListEvents<Guid, DataSetModel>>(17);
                    childBuilder.AddComponentParameter(18, "ValueChange",
                        EventCallback.Factory.Create<Syncfusion.Blazor.DropDowns.ChangeEventArgs<Guid, DataSetModel>>(this, ViewModel.ValueChanged));
                    childBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                // ValidationMessage needs a cascading EditContext from an enclosing form, and its
                // For expression must name the same field as ValueExpression for messages to
                // appear here.
                builder.OpenComponent<ValidationMessage<Guid>>(19);
                builder.AddComponentParameter(20, "For", (Expression<Func<Guid>>)(() => ViewModel.Question.DataSetId));
                builder.CloseComponent();
            }

            // These close the p, inner div and outer div opened above, in reverse order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync marshals StateHasChanged onto the renderer's context, so property
            // changes raised from any thread re-render safely.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(Question, OnChange);
        }

        protected override void OnParametersSet()
        {
            // Blazor calls this after OnInitializedAsync finishes on first load and again on each
            // parent re-render, so the view model follows a newly passed question.
            ViewModel.Question = Question;
        }
    }
}
