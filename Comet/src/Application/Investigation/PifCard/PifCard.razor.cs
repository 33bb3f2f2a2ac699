/*
 * Renders the performance-influencing-factors card in code rather than markup: a Syncfusion card
 * with a fixed header title, content that lists the current tab's selected factors as PifRow
 * components, and a footer of navigation buttons chosen by the view model's PifTab. All state
 * lives in the injected PifCardViewModel; the component only reads it and passes view-model
 * methods as click handlers. Each PropertyChanged re-renders the card, and disposing the component
 * disposes the view model.
 */
using Comet.Shared;
using Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using CommonResources = Comet.Resources.Common.Common;

namespace Comet.Application.Investigation.PifCard;
using HumanFactorsAnalysis = Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis.HumanFactorsAnalysis;

[Layout(typeof(MainLayout))]
public class PifCard : ComponentBase, IDisposable
{
    [Inject]
    private PifCardViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        // Hooked up before Init so that values the subscriptions push during Init also trigger a
        // render; InvokeAsync moves StateHasChanged onto the renderer's context, since stream
        // callbacks may run elsewhere.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        ViewModel.Init();
    }

    public void Dispose() => ViewModel.Dispose();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfCard>(0);
        builder.AddAttribute(1, "CssClass", "hfa-card mt-4");
        // The header, content and footer each get their own fragment, so sequence numbers restart
        // inside each builder.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<CardHeader>(0);
            cardBuilder.AddAttribute(1, "Title", HumanFactorsAnalysis.PerformanceInfluencingFactors);
            cardBuilder.CloseComponent();
            cardBuilder.OpenComponent<CardContent>(2);
            cardBuilder.AddAttribute(3, "ChildContent", (RenderFragment)BuildCardContent);
            cardBuilder.CloseComponent();
            cardBuilder.OpenComponent<CardFooter>(4);
            cardBuilder.AddAttribute(5, "ChildContent", (RenderFragment)BuildCardFooter);
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h2");
        builder.AddAttribute(1, "class", "stage-title");
        builder.AddContent(2, ViewModel.PifCategory);
        builder.CloseElement();

        // A null or empty selection renders just the category title.
        if (ViewModel.SelectedPerformanceFactors?.Any() == true)
        {
            foreach (var performanceFactor in ViewModel.SelectedPerformanceFactors)
            {
                // Every iteration reuses sequence numbers 3 to 5, which Blazor permits in loops;
                // rows are matched by position, not by a key.
                builder.OpenComponent<PifRow.PifRow>(3);
                builder.AddAttribute(4, "PerformanceFactor", performanceFactor);
                // Each row gets the same factor id, read from CurrentHumanFactor, which must be
                // set whenever the selection is non-empty.
                builder.AddAttribute(5, "CometFactorId", ViewModel.CurrentHumanFactor.InvestigationCometFactorId);
                builder.CloseComponent();
            }
        }
    }

    private void BuildCardFooter(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex");

        builder.OpenComponent<SfButton>(2);
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowConfirmModal));
        // Only this go-back button honours IsDisabled, which the view model sets for closed or
        // deleted investigations; the tab buttons stay enabled.
        builder.AddAttribute(4, "Disabled", ViewModel.IsDisabled);
        builder.AddAttribute(5, "CssClass", "e-outline");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(textBuilder =>
            textBuilder.AddContent(0, HumanFactorsAnalysis.GoBackFailureStageIdentification)));
        builder.CloseComponent();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex ml-auto");

        // Tab 0 shows only the forward button, tab 1 shows Back and forward, and tab 2 shows Back
        // plus either root-cause or next-human-factor depending on IsLastHumanFactor; any other
        // positive value shows Back alone.
        if (ViewModel.PifTab > 0)
        {
            AddButton(builder, 9, ViewModel.PifTabBack, "hf-outline-btn", CommonResources.Back);
        }

        if (ViewModel.PifTab == 0)
        {
            AddButton(builder, 10, ViewModel.PifTabForward, "hf-primary-btn", HumanFactorsAnalysis.ToIndividualFactors);
        }

        if (ViewModel.PifTab == 1)
        {
            AddButton(builder, 11, ViewModel.PifTabForward, "ml-2 hf-primary-btn", HumanFactorsAnalysis.ToOrganisationalFactors);
        }

        if (ViewModel.PifTab == 2)
        {
            if (ViewModel.IsLastHumanFactor)
            {
                AddButton(builder, 12, ViewModel.NavigateToRootCauseAnalysis, "ml-2 hf-primary-btn", HumanFactorsAnalysis.MoveRootCauseAnalysis);
            }
            else
            {
                AddButton(builder, 13, ViewModel.NavigateToNextHumanFactor, "ml-2 hf-primary-btn", HumanFactorsAnalysis.MoveNextHumanFactor);
            }
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private void AddButton(RenderTreeBuilder builder, int sequence, System.Action onClick, string cssClass, string text)
    {
        // The region gives each button its own sequence space, so the fixed inner numbers 0 to 3
        // never clash across the calls that pass outer numbers 9 to 13.
        builder.OpenRegion(sequence);
        builder.OpenComponent<SfButton>(0);
        builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddAttribute(2, "CssClass", cssClass);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
