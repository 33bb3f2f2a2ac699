/*
 * Shows a card whose body lists human-factor details for the current selection held in
 * CometFactorDetailsViewModel. The view model is seeded once in OnInitialized, and its property
 * changes trigger re-renders. Disposal detaches the handler and disposes the view model. The body
 * appears only when the selection is a human factor and the HumanFactors setting is on. It then
 * shows the decision logic, the failure stage and sub-stage, and one list item per entry in
 * MajorPifs.
 */
using System;
using System.ComponentModel;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Authorization;
using Syncfusion.Blazor.Cards;
using HumanFactorsAnalysisResources = Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis.HumanFactorsAnalysis;

namespace Comet.Application.Investigation.CometFactorDetails;

[Layout(typeof(Shared.MainLayout))]
public class CometFactorDetails : ComponentBase, IDisposable
{
    [Parameter] public string CssClass { get; set; }

    [Inject] private CometFactorDetailsViewModel ViewModel { get; set; }

    [Parameter] public string Title { get; set; }

    /// <summary>
    /// The handler marshals re-renders onto the renderer's sync context, because service pushes can
    /// arrive from other threads. It is removed, and the view model's
    /// subscription released, when this component is disposed.
    /// </summary>
    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        ViewModel.Init();
    }

    /// <summary>
    /// A named method, unlike a lambda, can be detached again in Dispose.
    /// </summary>
    private async void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        await InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        // Disposing the view model ends its subscription to the current human factor.
        ViewModel.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfCard>(0);
        builder.AddComponentParameter(1, "CssClass", CssClass);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<CardHeader>(3);
            cardBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenElement(5, "div");
                headerBuilder.AddAttribute(6, "class", "e-card-header-title");
                headerBuilder.AddContent(7, Title);
                headerBuilder.CloseElement();
            }));
            cardBuilder.CloseComponent();
            cardBuilder.OpenComponent<CardContent>(8);
            cardBuilder.AddAttribute(9, "ChildContent", (RenderFragment)BuildHumanFactorContent);
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildHumanFactorContent(RenderTreeBuilder builder)
    {
        // Both flags must be true. HumanFactors comes from settings at Init, and IsHumanFactor
        // comes from the latest selection, which stays false until a non-null selection with
        // IsHumanFactor set arrives.
        if (!(ViewModel.IsHumanFactor && ViewModel.HumanFactors))
        {
            return;
        }

        builder.OpenElement(0, "section");

        builder.OpenElement(1, "p");
        builder.OpenElement(2, "b");
        builder.AddContent(3, HumanFactorsAnalysisResources.SupportingEvidence);
        builder.CloseElement();
        builder.AddContent(4, " ");
        // The Supporting Evidence label is followed by FailureStageDecisionLogic; a null value
        // renders nothing after the label.
        builder.AddContent(5, ViewModel.FailureStageDecisionLogic);
        builder.CloseElement();

        builder.OpenElement(6, "p");
        builder.OpenElement(7, "b");
        builder.AddContent(8, HumanFactorsAnalysisResources.FailureStage);
        builder.CloseElement();
        builder.AddContent(9, " ");
        builder.AddContent(10, ViewModel.FailureStageIdentificationDesc);
        // With an empty sub-stage, the text still ends in the " - " separator.
        builder.AddContent(11, " - ");
        builder.AddContent(12, ViewModel.FailureSubStageIdentificationDesc);
        builder.CloseElement();

        builder.OpenElement(13, "p");
        builder.OpenElement(14, "b");
        builder.AddContent(15, HumanFactorsAnalysisResources.HighImpact);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(16, "ul");
        // Every li reuses sequence numbers 17 and 18. Without keys, the diff matches items by
        // position, so reordering MajorPifs rewrites the text in place. MajorPifs is not null
        // after a selection arrives, because the view model swaps a null list for an empty one.
        foreach (var performanceFactor in ViewModel.MajorPifs)
        {
            builder.OpenElement(17, "li");
            builder.AddContent(18, performanceFactor.PerformanceFactor.PerformanceFactorDescription);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
    }
}
