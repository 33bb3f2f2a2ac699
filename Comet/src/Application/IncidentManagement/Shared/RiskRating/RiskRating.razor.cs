/*
 * Renders a risk rating as a coloured box inside a Syncfusion tooltip, driven by an injected view
 * model. Init pushes the parameters into the view model, and the view model's PropertyChanged
 * event triggers a re-render. The box shows the score name when the view model holds a score id,
 * or else an optional placeholder. The tooltip body is the view model's Content, inserted as raw
 * markup.
 */
using Comet.Application.Investigation.ActionLog;
using Comet.Common;
using Comet.Model.RiskMatrix;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Popups;
using System;

namespace Comet.Application.IncidentManagement.Shared.RiskRating;

[Layout(typeof(Comet.Shared.MainLayout))]

public class RiskRating : ComponentBase
{
    /// <summary>
    /// Added without a value to every rendered element so they match this component's scoped
    /// stylesheet rules.
    /// </summary>
    private const string ScopeAttribute = "b-s1lpamlhrm";

    [Inject]
    private RiskRatingViewModel ViewModel { get; set; }

    [Parameter]
    public Guid? RiskMatrixScoreId { get; set; }

    [Parameter]
    public RiskMatrixCaseSnapshotModel RiskMatrixCaseSnapshot { get; set; }

    [Parameter]
    public string Width { get; set; } = "45px";

    [Parameter]
    public string Height { get; set; } = "45px";

    [Parameter]
    public string Placeholder { get; set; }

    [Parameter]
    public bool Tooltip { get; set; }

    protected override void OnInitialized()
    {
        // The event may be raised outside the renderer's context, so StateHasChanged is dispatched
        // through InvokeAsync.
        ViewModel.PropertyChanged += async (sender, e) =>
            await InvokeAsync(StateHasChanged);

        ViewModel.Init(RiskMatrixScoreId, RiskMatrixCaseSnapshot, Tooltip);
    }

    protected override void OnParametersSet()
    {
        // Blazor runs this after OnInitialized on first render too, and again whenever the parent
        // supplies new parameter values.
        ViewModel.Init(RiskMatrixScoreId, RiskMatrixCaseSnapshot, Tooltip);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfTooltip>(0);
        builder.AddComponentParameter(1, "Height", "75px");
        builder.AddComponentParameter(2, "Width", "200px");
        builder.AddComponentParameter(3, "OnOpen",
            EventCallback.Factory.Create<TooltipEventArgs>(this, ViewModel.OnTooltipOpen));
        builder.AddAttribute(4, "ContentTemplate",
            (RenderFragment)(content => content.AddContent(5, (MarkupString)ViewModel.Content)));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)RenderRating);
        builder.CloseComponent();
    }

    private void RenderRating(RenderTreeBuilder builder)
    {
        // A missing risk score or an empty colour falls back to transparent.
        var colour = string.IsNullOrEmpty(ViewModel.RiskScore?.Colour) ? "transparent" : ViewModel.RiskScore.Colour;
        // The border depends on the parameter, not the view model: with no score id passed, the
        // default 45px by 45px box gets a faint grey outline.
        var border = RiskMatrixScoreId.HasValue ? "0" : "solid 1px rgba(0,0,0,0.2)";
        var style =
            "\r\n                width: " + Width +
            ";\r\n                height: " + Height +
            ";\r\n                background-color: " + colour +
            ";\r\n                border: " + border +
            ";\r\n                border-radius: 5px;\r\n                color: white;\r\n                font-size:small;\r\n                font-weight: 700;";

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "risk-rating d-flex justify-content-center align-items-center");
        builder.AddAttribute(9, "style", style);
        builder.AddAttribute(10, ScopeAttribute);

        // This checks the view model's id and reads RiskScore without a null check, so RiskScore
        // has to be set whenever that id is.
        if (ViewModel.RiskMatrixScoreId.HasValue)
        {
            builder.OpenElement(11, "span");
            builder.AddAttribute(12, "class", "risk-rating-text");
            builder.AddAttribute(13, "style", "width: " + Width + ";");
            builder.AddAttribute(14, ScopeAttribute);
            builder.AddContent(15, ViewModel.RiskScore.Name);
            builder.CloseElement();
        }
        else if (!string.IsNullOrEmpty(Placeholder))
        {
            builder.OpenElement(16, "span");
            builder.AddAttribute(17, "class", "risk-rating-text");
            builder.AddAttribute(18, "style", "width: " + Width + "; cursor: pointer; color: #174F78;");
            builder.AddAttribute(19, ScopeAttribute);
            builder.AddContent(20, Placeholder);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
