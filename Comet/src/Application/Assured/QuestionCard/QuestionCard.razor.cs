/*
 * Renders an audit question card whose displayed state, apart from ShowComplete, comes from
 * QuestionCardViewModel. OnParametersSet passes all five parameters to SetState whenever
 * parameters are set, including the first time. Clicking the card opens the question modal. The
 * completion toggle and the delete icon stop the click from propagating, so using them does not
 * also open the modal. When the view model reports QuestionCantComplete, the card switches to its
 * error class and an error message appears below it.
 */
using System;
using Comet.Model.AuditSectionQuestion;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.Assured.QuestionCard
{
    [Layout(typeof(Comet.Shared.MainLayout))]
    public class QuestionCard : ComponentBase
    {
        [Parameter]
        public AuditSectionQuestionModel Question { get; set; }
        [Parameter]
        public string CssClass { get; set; }
        [Parameter]
        public bool ShowComplete { get; set; }
        [Parameter]
        public bool CanDelete { get; set; }
        [Parameter]
        public bool QuestionEditingDisabled { get; set; }

        [Inject]
        private QuestionCardViewModel ViewModel { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // The CSS class is read from the view model, which receives it through SetState, and
            // not from the CssClass parameter directly.
            builder.AddAttribute(1, "class", "audit-question-card " + ViewModel.CssClass);
            builder.OpenComponent<SfCard>(2);
            // The same flag also adds the error message after the card, so the error class and the
            // message always appear together.
            builder.AddComponentParameter(3, "CssClass", ViewModel.QuestionCantComplete ? "question-card-error" : "question-card");
            // The click handler is passed to SfCard as a component parameter, so a click on any
            // part of the card that does not stop propagation opens the question modal.
            builder.AddComponentParameter(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowQuestionModal()));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardContent>(6);
                cardBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    // The toggle depends on the ShowComplete parameter itself, while the delete
                    // icon below depends on the view model's CanDelete.
                    if (ShowComplete)
                    {
                        contentBuilder.OpenElement(8, "div");
                        contentBuilder.AddAttribute(9, "class", "question-complete");
                        contentBuilder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ToggleCompleted()));
                        // Stops the DOM click from bubbling up to the card, so toggling completion
                        // does not also open the question modal.
                        contentBuilder.AddEventStopPropagationAttribute(11, "onclick", true);
                        // A filled check icon shows a completed question and an empty circle shows
                        // an incomplete one. The "completed" class used here takes its colour from
                        // CSS defined outside this component.
                        if (ViewModel.Completed)
                        {
                            contentBuilder.AddMarkupContent(12, "<span class=\"fas fa-check-circle completed\"></span>");
                        }
                        else
                        {
                            contentBuilder.AddMarkupContent(13, "<span class=\"fal fa-circle\"></span>");
                        }
                        contentBuilder.CloseElement();
                    }

                    contentBuilder.OpenElement(14, "p");
                    contentBuilder.AddAttribute(15, "class", "question-width");
                    contentBuilder.AddContent(16, ViewModel.Name);
                    contentBuilder.CloseElement();

                    contentBuilder.OpenElement(17, "p");
                    contentBuilder.AddAttribute(18, "class", "card-description");
                    contentBuilder.AddContent(19, ViewModel.QuestionString);
                    contentBuilder.CloseElement();

                    contentBuilder.OpenElement(20, "div");
                    contentBuilder.AddAttribute(21, "class", "finding-badges");
                    // Reads CanDelete after SetState has copied it from the parameter, so the icon
                    // follows the parameter value passed most recently.
                    if (ViewModel.CanDelete)
                    {
                        contentBuilder.OpenComponent<SfTooltip>(22);
                        contentBuilder.AddComponentParameter(23, "Content", "Delete Question");
                        contentBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(tooltipBuilder =>
                        {
                            tooltipBuilder.OpenElement(25, "span");
                            tooltipBuilder.AddAttribute(26, "class", "fas fa-trash");
                            tooltipBuilder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.DeleteQuestion()));
                            // Stops propagation for the same reason as the toggle, so deleting
                            // does not also open the modal.
                            tooltipBuilder.AddEventStopPropagationAttribute(28, "onclick", true);
                            tooltipBuilder.CloseElement();
                        }));
                        contentBuilder.CloseComponent();
                    }
                    contentBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            // The message sits inside the outer div but after the card, so it renders below the
            // card.
            if (ViewModel.QuestionCantComplete)
            {
                builder.AddMarkupContent(29, "<p class=\"error-text error-spacing\">Please add a finding to mark this as complete</p>");
            }
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // Any property change in the view model, including those made by SetState, asks the
            // component to re-render through its dispatcher.
            ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
        }

        protected override void OnParametersSet()
        {
            // Runs before each render caused by a parameter update. The view model therefore
            // always works from the latest values of all five parameters.
            ViewModel.SetState(Question, CssClass, ShowComplete, CanDelete, QuestionEditingDisabled);
        }
    }
}
