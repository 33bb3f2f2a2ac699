namespace Comet.Application.IncidentManagement.Workflow.Step2.CaseCategorySelector;

using Comet.Model.RiskMatrixCategory;
using Comet.Model.RiskMatrix;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Comet.Model.Models.CaseCategoryClassification;
using RiskRatingComponent = Comet.Application.IncidentManagement.Shared.RiskRating.RiskRating;

/// <summary>
/// Component that allows users to select a category from a list of risk matrix categories.
/// </summary>
[Layout(typeof(Comet.Shared.MainLayout))]

public class CaseCategorySelector: ComponentBase
{
    /// <summary>
    /// Gets or sets the list of risk matrix categories to display.
    /// </summary>
    [Parameter] public List<RiskMatrixCategoryModel> Categories { get; set; }

    /// <summary>
    /// Gets or sets the ID of the currently selected category.
    /// </summary>
    [Parameter] public Guid SelectedCategoryId { get; set; }

    /// <summary>
    /// Gets or sets the callback that is invoked when a category is selected.
    /// </summary>
    [Parameter] public EventCallback<Guid> CategorySelected { get; set; }

    /// <summary>
    /// Gets or sets the snapshot of the risk matrix case used for rendering risk ratings.
    /// </summary>
    [Parameter] public RiskMatrixCaseSnapshotModel RiskMatrixCaseSnapshot { get; set; }

    /// <summary>
    /// Gets or sets the list of case category classifications used to determine risk scores for each category.
    /// </summary>
    [Parameter] public List<CaseCategoryClassificationModel> CaseCategoryClassifictions { get; set; }

    /// <summary>
    /// Renders one selectable entry with its risk rating for each category.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Categories and CaseCategoryClassifictions are dereferenced without null checks, so both
        // must be set before rendering.
        foreach (var category in Categories)
        {
            builder.OpenElement(0, "div");
            // The "selected" class is added only for the entry whose id equals SelectedCategoryId;
            // with an empty prefix every other entry gets only "category".
            builder.AddAttribute(1, "class", (SelectedCategoryId == category.RiskMatrixCategoryId ? "selected" : "") + " category");
            // The callback captures this loop's category so each entry reports its own id when
            // clicked.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CategorySelected.InvokeAsync(category.RiskMatrixCategoryId)));
            // Keyed by category id so entries keep their rendered state when the list changes
            // order or content.
            builder.SetKey(category.RiskMatrixCategoryId);

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "category-name");
            builder.AddContent(7, category.Name);
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n        ");

            builder.OpenComponent<RiskRatingComponent>(9);
            // A category without a classification, or whose classification has no score location,
            // passes null and renders with no score; if several classifications share the
            // category, the first is used.
            builder.AddComponentParameter(10, "RiskMatrixScoreId",
                CaseCategoryClassifictions.Find(x => x.RiskMatrixCategoryId == category.RiskMatrixCategoryId)?.RiskMatrixScoreLocation?.RiskMatrixScoreId);
            builder.AddComponentParameter(11, "RiskMatrixCaseSnapshot", RiskMatrixCaseSnapshot);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
