/*
 * Renders the human factors analysis page for one investigation from an injected view model that
 * holds its state: the selected human factor, the failure stage tab and edit mode. BuildRenderTree
 * builds the page by hand, nesting the analysis inside loading and warning wrappers.
 * RenderAnalysis then shows the factor navigation and, for a selected factor, either a three-tab
 * failure stage card or the factor details with a PIF card. Radio choices write the chosen
 * sub-stage code onto the selected factor and ask the view model to show the evidence modal.
 * Rerenders follow the view model's PropertyChanged event, and the view model is disposed with the
 * component.
 */
using Comet.Application.Investigation.CometFactorDetails;
using Comet.Application.Investigation.CometFactorNav;
using Comet.Application.Investigation.InvestigationLayout;
using Comet.Application.Investigation.PifCard;
using Comet.Common;
using Comet.Model;
using Comet.Model.InvestigationCometFactor;
using Comet.Shared.Components.InvestigationWarningView;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Linq.Expressions;
using Comet.Shared.Components;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Buttons;
using EventCallback = Microsoft.AspNetCore.Components.EventCallback;
using HfaResources = Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis.HumanFactorsAnalysis;
using CommonResources = Comet.Resources.Common.Common;

namespace Comet.Application.Investigation.HumanFactorsAnalysis
{
    /// <summary>
    /// This is the class that holds all the logic for the HumanFactorsAnalysis
    /// </summary>
    [HasInvestigationPermissions]
    [Route("/human-factors-analysis/{InvestigationId:guid}")]
    [Layout(typeof(InvestigationLayout.InvestigationLayout))]
    public class HumanFactorsAnalysis : ComponentBase, IDisposable
    {
        /// <summary>
        /// The scoped CSS attribute applied to the elements of this component
        /// </summary>
        private const string ScopeAttribute = "b-hti65wa0mf";

        /// <summary>
        /// The Investigation Id 
        /// </summary>
        [Parameter]
        public Guid InvestigationId { get; set; }

        /// <summary>
        /// This is the view model for the HumanFactorsAnalysis
        /// </summary>
        [Inject]
        HumanFactorsAnalysisViewModel ViewModel { get; set; }

        /// <summary>
        /// A selectable failure sub-stage with its tooltip
        /// </summary>
        private sealed record SubStageOption(string Tooltip, string Label, string Value, string Position = null);

        /// <summary>
        /// Subscribes to view model changes and initialises the view model for the investigation.
        /// https://learn.microsoft.com/en-us/aspnet/core/blazor/components/lifecycle?view=aspnetcore-8.0#example-has-initialization-logic
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Subscribing before InitAsync lets property changes raised during initialisation
            // trigger a rerender. InvokeAsync runs StateHasChanged on the component's dispatcher,
            // which Blazor requires when the event is raised from outside it.
            ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };

            // Route parameters are set before OnInitializedAsync runs, so InvestigationId already
            // holds the id from the URL here.
            await ViewModel.InitAsync(InvestigationId);
        }

        /// <summary>
        /// Wired to the onchange of every sub-stage radio button in RenderSubStageOption, so
        /// choosing any sub-stage opens the evidence modal through the view model.
        /// </summary>
        public async Task FailureStageSelected()
        {
            await ViewModel.ShowEvidenceModal();
        }

        /// <summary>
        /// Renders the page inside the loading and investigation warning views
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Blazor's diffing depends on sequence numbers that stay the same between renders.
            // That is why they are literals, and 0 to 4 are unique across this builder and its
            // nested fragment.
            builder.OpenComponent<LoadingView>(0);
            // The inverted HasLoaded flag is read afresh on every render.
            builder.AddComponentParameter(1, "IsLoading", !ViewModel.HasLoaded);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(warningBuilder =>
            {
                warningBuilder.OpenComponent<InvestigationWarningView>(3);
                warningBuilder.AddAttribute(4, "ChildContent", (RenderFragment)RenderAnalysis);
                warningBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the human factor navigation and the detail of the selected human factor
        /// </summary>
        private void RenderAnalysis(RenderTreeBuilder builder)
        {
            // The first three wrappers stay open until the end of the method. Sequences step by 10
            // so the class and scope attributes that OpenScopedElement adds at sequence+1 and +2
            // never collide.
            OpenScopedElement(builder, 0, "div", "human-factors-analysis");
            OpenScopedElement(builder, 10, "div", "content-scrolling-container human-factors-content-container");
            OpenScopedElement(builder, 20, "div", "hfa-grid");

            OpenScopedElement(builder, 30, "div", "hf-nav");
            builder.OpenComponent<CometFactorNav.CometFactorNav>(40);
            builder.AddComponentParameter(41, "CometFactors", ViewModel.HumanFactors);
            builder.AddComponentParameter(42, "SelectedCssClass", "hf-selected");
            // Picking a factor in the nav calls SelectHumanFactor with its nav model. Creating the
            // callback against this component makes the page rerender after the call completes.
            builder.AddComponentParameter(43, "CometFactorSelected", EventCallback.Factory.Create<InvestigationCometFactorNavModel>(this, ViewModel.SelectHumanFactor));
            builder.CloseComponent();
            builder.CloseElement();

            OpenScopedElement(builder, 50, "div", "hf-detail");
            // With no factor selected, the detail column renders empty.
            if (ViewModel.HumanFactorIsSelected)
            {
                // A selected factor with no identified failure stage gets the identification card.
                // Otherwise it gets the details card, titled with the selected event name,
                // followed by the PIF card.
                if (ViewModel.NoFailureStageIdentified)
                {
                    RenderFailureStageCard(builder);
                }
                else
                {
                    builder.OpenComponent<CometFactorDetails.CometFactorDetails>(70);
                    builder.AddComponentParameter(71, "CssClass", "hfa-card");
                    builder.AddComponentParameter(72, "Title", ViewModel.SelectedEventName);
                    builder.CloseComponent();
                    builder.OpenComponent<PifCard.PifCard>(73);
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();

            // These close the grid, the scrolling container and the outer page div, in reverse
            // order of opening; hf-detail was closed just above.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders the card used to identify the failure stage of the selected human factor
        /// </summary>
        private void RenderFailureStageCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfCard>(0);
            builder.AddComponentParameter(1, "CssClass", "hfa-card");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(3);
                cardBuilder.AddComponentParameter(4, "Title", HfaResources.FailureStageIdentification);
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<CardContent>(5);
                cardBuilder.AddAttribute(6, "ChildContent", (RenderFragment)RenderFailureStage);
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<CardFooter>(7);
                cardBuilder.AddAttribute(8, "ChildContent", (RenderFragment)RenderFailureStageNavigation);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the sub-stages of the current failure stage tab
        /// </summary>
        private void RenderFailureStage(RenderTreeBuilder builder)
        {
            // The tab index picks exactly one stage: 0 information, 1 decision, 2 action. Any
            // other value renders nothing. Bases 0, 100 and 200 keep each stage's frames apart,
            // and codes such as "NOT" are the values stored on the factor.
            if (ViewModel.FailureStageTab == 0)
            {
                RenderStage(builder, 0, HfaResources.INFORMATION, HfaResources.INFORMATIONText, "information-substage",
                    new SubStageOption(HfaResources.IndividualDoesNotReceive, HfaResources.PerceiveNoticeAnything, "NOT"),
                    new SubStageOption(HfaResources.InformationIsPerceived, HfaResources.UnderstandAnything, "UND", "Position.LeftCenter"),
                    new SubStageOption(HfaResources.IndividualFails, HfaResources.ForecastAnything, "FOR"));
            }
            if (ViewModel.FailureStageTab == 1)
            {
                RenderStage(builder, 100, HfaResources.DECISION, HfaResources.PoorDecision, "decision-substage",
                    new SubStageOption(HfaResources.MistakesDecision, HfaResources.Mistake, "MIS"),
                    new SubStageOption(HfaResources.NonCompliance, HfaResources.Routine, "ROV"),
                    new SubStageOption(HfaResources.NonComplianceDictated, HfaResources.SituationalDeviation, "SIV"),
                    new SubStageOption(HfaResources.ConsciousDecision, HfaResources.MaliciousViolation, "MAV"));
            }
            if (ViewModel.FailureStageTab == 2)
            {
                RenderStage(builder, 200, HfaResources.ACTION, HfaResources.ActionPoorly, "action-substage",
                    new SubStageOption(HfaResources.ExecutionErrors, HfaResources.Lapse, "LAP"),
                    new SubStageOption(HfaResources.MemoryErrors, HfaResources.Slip, "SLP"));
            }
        }

        /// <summary>
        /// Renders a failure stage with its title, description and sub-stage radio buttons
        /// </summary>
        private void RenderStage(RenderTreeBuilder builder, int sequence, string title, string description, string groupName, params SubStageOption[] options)
        {
            // Offsets step by at least 3 to leave room for OpenScopedElement's extra attributes.
            // Options start at +20 and take 10 each, so the four decision options use 120 to 153,
            // below the next stage's base.
            OpenScopedElement(builder, sequence, "div");

            OpenScopedElement(builder, sequence + 3, "h2", "stage-title");
            OpenScopedElement(builder, sequence + 6, "span", "letter-highlight");
            // The title's first character goes into the highlight span, and the full title
            // follows. The first letter therefore appears twice in the text, once styled.
            builder.AddContent(sequence + 9, title.FirstOrDefault());
            builder.CloseElement();
            builder.AddContent(sequence + 10, title);
            builder.CloseElement();

            OpenScopedElement(builder, sequence + 11, "p");
            builder.AddContent(sequence + 14, description);
            builder.CloseElement();

            OpenScopedElement(builder, sequence + 15, "div", "radio-group");
            // Every option gets the same groupName, so the browser treats them as one radio group.
            for (int index = 0; index < options.Length; index++)
            {
                RenderSubStageOption(builder, sequence + 20 + index * 10, groupName, options[index]);
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Renders a sub-stage radio button with its info tooltip
        /// </summary>
        private void RenderSubStageOption(RenderTreeBuilder builder, int sequence, string groupName, SubStageOption option)
        {
            // For example, tab 1 option index 2 (SIV) gets base 100+20+2*10 = 140 and uses frames
            // 140 to 143 here. Inside the fragment, sequences restart at 0 because it has its own
            // builder.
            builder.OpenComponent<SfTooltip>(sequence);
            builder.AddComponentParameter(sequence + 1, "Position", Syncfusion.Blazor.Popups.Position.LeftCenter);
            builder.AddComponentParameter(sequence + 2, "Content", option.Tooltip);
            builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(tooltipBuilder =>
            {
                // Raw markup can't go through OpenScopedElement, so the scope attribute is
                // concatenated into the tag to keep scoped CSS applying to the icon.
                tooltipBuilder.AddMarkupContent(0, "<i class=\"fas fa-info-circle info-icon mr-2 \" " + ScopeAttribute + "></i>");
                tooltipBuilder.OpenComponent<SfRadioButton<string>>(1);
                // Only options created with a Position get this attribute; the rest omit it.
                if (option.Position != null)
                {
                    tooltipBuilder.AddAttribute(2, "Position", option.Position);
                }
                tooltipBuilder.AddComponentParameter(3, "Label", option.Label);
                tooltipBuilder.AddComponentParameter(4, "Name", groupName);
                tooltipBuilder.AddComponentParameter(5, "Value", option.Value);
                tooltipBuilder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, FailureStageSelected));
                // Buttons are read-only unless the view model is in edit mode.
                tooltipBuilder.AddComponentParameter(7, "Disabled", !ViewModel.IsEdit);
                // Every button in a group binds Checked to the same FailureSubStageIdentification
                // string, so the button whose Value matches it shows as selected. CheckedChanged
                // writes the clicked button's Value back onto the selected factor.
                tooltipBuilder.AddComponentParameter(8, "Checked", ViewModel.SelectedHumanFactor.FailureSubStageIdentification);
                tooltipBuilder.AddComponentParameter(9, "CheckedChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.SelectedHumanFactor.FailureSubStageIdentification = value));
                // CheckedExpression names the bound property, which Blazor input components use to
                // identify the field within an edit form.
                tooltipBuilder.AddComponentParameter(10, "CheckedExpression", (Expression<Func<string>>)(() => ViewModel.SelectedHumanFactor.FailureSubStageIdentification));
                tooltipBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the back and forward buttons of the failure stage card
        /// </summary>
        private void RenderFailureStageNavigation(RenderTreeBuilder builder)
        {
            OpenScopedElement(builder, 0, "div", "d-flex");
            // Back is hidden on the first tab (0), and forward is hidden on the last tab (2).
            if (ViewModel.FailureStageTab > 0)
            {
                RenderNavigationButton(builder, 10, ViewModel.FailureStageTabBack, "far fa-arrow-left", CommonResources.Back);
            }

            // The forward button sits in an ml-auto flex box, so it stays right-aligned even when
            // back is not rendered.
            OpenScopedElement(builder, 20, "div", "ml-auto d-flex");
            if (ViewModel.FailureStageTab < 2)
            {
                RenderNavigationButton(builder, 30, ViewModel.FailureStageTabForward, "far fa-arrow-right", CommonResources.No);
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Renders an outlined navigation button
        /// </summary>
        private void RenderNavigationButton(RenderTreeBuilder builder, int sequence, System.Action onClick, string iconCss, string text)
        {
            builder.OpenComponent<SfButton>(sequence);
            // The view model method is wrapped in an EventCallback bound to this component, so the
            // page rerenders after the click handler runs.
            builder.AddComponentParameter(sequence + 1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddComponentParameter(sequence + 2, "CssClass", "e-outline hf-outline-btn");
            builder.AddComponentParameter(sequence + 3, "IconCss", iconCss);
            builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, text)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Opens an element carrying the scoped CSS attribute and an optional class
        /// </summary>
        private static void OpenScopedElement(RenderTreeBuilder builder, int sequence, string elementName, string cssClass = null)
        {
            // The caller must close the element this opens. Sequence numbers need only be stable,
            // not contiguous, so skipping sequence+1 when cssClass is null is fine.
            builder.OpenElement(sequence, elementName);
            if (cssClass != null)
            {
                builder.AddAttribute(sequence + 1, "class", cssClass);
            }
            // The scope attribute is added with no value, so scoped CSS selectors keyed on it
            // match the element.
            builder.AddAttribute(sequence + 2, ScopeAttribute);
        }

        /// <summary>
        /// https://learn.microsoft.com/en-us/aspnet/core/fundamentals/dependency-injection?view=aspnetcore-8.0#idisposable-guidance
        /// </summary>
        public void Dispose()
        {
            // Disposing the component also disposes the view model it was given.
            ViewModel.Dispose();
        }

    }
}
