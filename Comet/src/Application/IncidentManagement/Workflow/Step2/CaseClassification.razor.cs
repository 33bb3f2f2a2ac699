/*
 * Renders step 2 of the incident workflow for the case whose id comes from the route, with all
 * data and edit logic held in an injected view model. Initialization subscribes to the view
 * model's PropertyChanged so its changes re-render the page, then loads the case. The render shows
 * the category selector, the case risk rating (a click opens a modal through the view model), and
 * one row per filtered impact with actual severity and potential risk radios, a likelihood
 * dropdown and a rating. Edits go either straight into CategoryClassification or through the view
 * model's Update methods, and Dispose passes through to the view model.
 */
namespace Comet.Application.IncidentManagement.Workflow.Step2;
using Comet.Blazor.Common.Common;
using Comet.Model.RiskMatrixLikelihood;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using System.Linq.Expressions;
using RiskRatingComponent = Comet.Application.IncidentManagement.Shared.RiskRating.RiskRating;
using CategorySelectorComponent = Comet.Application.IncidentManagement.Workflow.Step2.CaseCategorySelector.CaseCategorySelector;

/// <summary>
/// Incident Management Workflow Step 2 == Point of Occurence - Initial Fraud Review.
/// </summary>
[Layout(typeof(CaseLayout))]
[Route("/incidentmanagement/case/classification/{CaseId:guid}")]
[HasIncidentManagementPermissions]
public class CaseClassification: ComponentBase, IDisposable
{
    /// <summary>
    /// Gets or sets the unique identifier of the case.
    /// </summary>
    [Parameter] public System.Guid CaseId { get; set; }

    /// <summary>
    /// Gets or sets the view model containing the business logic for the case classification.
    /// </summary>
    [Inject] CaseClassificationViewModel ViewModel { get; set; }
    
    /// <summary>
    /// Asynchronously initializes the component and sets up event handling for property changes.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // The handler is attached before InitAsync so changes raised while loading already
        // re-render; InvokeAsync puts StateHasChanged on the renderer's context, since the event
        // may be raised from elsewhere.
        ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync(CaseId);
    }

    /// <summary>
    /// Renders the categories, the case risk rating and the impact classifications of the selected category.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is emitted while loading, so the page stays empty until a later render sees
        // IsLoading false.
        if (ViewModel.IsLoading)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "content-scrolling-container classification-grid");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "categories");
        builder.AddMarkupContent(6, "<p class=\"primary-text font-weight-bold\">Categories</p>");
        // The selector loops over Categories with no null check, so it is only created when a
        // snapshot exists and has at least one category.
        if (ViewModel.CaseSnapshot != null && ViewModel.CaseSnapshot.RiskMatrixCategories.Any())
        {
            builder.OpenComponent<CategorySelectorComponent>(7);
            builder.AddComponentParameter(8, "Categories", ViewModel.CaseSnapshot.RiskMatrixCategories);
            builder.AddComponentParameter(9, "SelectedCategoryId", ViewModel.SelectedCategoryId);
            // The selector passes the clicked category's id, which SelectCategory receives.
            builder.AddComponentParameter(10, "CategorySelected", EventCallback.Factory.Create<Guid>(this, ViewModel.SelectCategory));
            builder.AddComponentParameter(11, "RiskMatrixCaseSnapshot", ViewModel.CaseSnapshot);
            builder.AddComponentParameter(12, "CaseCategoryClassifictions", ViewModel.CaseCategoryClassifications);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.AddMarkupContent(13, "\r\n        ");

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "max-risk-score");
        builder.OpenElement(17, "p");
        builder.AddAttribute(18, "class", "primary-text font-weight-bold label-container");
        builder.AddMarkupContent(20, "<span>Case Risk Rating</span>\r\n                ");
        builder.OpenComponent<SfTooltip>(21);
        builder.AddComponentParameter(22, "Content", "At least one case category needs to be risk rated in order to set the case risk rating");
        builder.AddAttribute(23, "ChildContent", (RenderFragment)(tooltipBuilder =>
        {
            tooltipBuilder.AddMarkupContent(24, "<i class=\"ml-1 fas fa-info-circle info-icon mr-2\"></i>");
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(25, "\r\n            ");
        builder.OpenElement(26, "div");
        // Clicking anywhere in the rating container, not just the rating itself, asks the view
        // model to open the case risk rating modal.
        builder.AddAttribute(27, "onclick", EventCallback.Factory.Create(this, ViewModel.OpenCaseRiskRatingModal));
        builder.AddAttribute(28, "class", "d-flex justify-content-center align-items-center highest-risk-rating-container");
        builder.OpenComponent<RiskRatingComponent>(30);
        // With no case score location the conditional access passes a null id instead of throwing,
        // which is the case the "No Score" placeholder is supplied for.
        builder.AddComponentParameter(31, "RiskMatrixScoreId", ViewModel.CaseScoreLocation?.RiskMatrixScoreId);
        builder.AddComponentParameter(32, "RiskMatrixCaseSnapshot", ViewModel.CaseSnapshot);
        builder.AddComponentParameter(33, "Placeholder", "No Score");
        builder.AddComponentParameter(34, "Width", "180px");
        builder.AddComponentParameter(35, "Height", "180px");
        builder.AddComponentParameter(36, "Tooltip", true);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n        ");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "classifications");
        // The header's width classes (80/20 and 20/60/20) match the columns built for each impact
        // row below, so the titles line up.
        builder.AddMarkupContent(41,
            "<div class=\"classification-container classification-titles\"><div class=\"classifications-impact\"><div class=\"width-80\">Impact</div>\r\n"
            + "                    <div class=\"width-20\">Actual Severity</div></div>\r\n"
            + "                <div class=\"classifications-rating\"><div class=\"width-20\">Potential Risk</div>\r\n"
            + "                    <div class=\"width-60\">Likelihood</div>\r\n"
            + "                    <div class=\"width-20\">Risk Rating</div></div></div>");

        foreach (var impact in ViewModel.FilteredImpacts)
        {
            // Only the row whose impact is the chosen potential risk gets an enabled likelihood, a
            // likelihood value and a rating; every other row renders those blank.
            var isPotentialRisk = ViewModel.CategoryClassification.PotentialRiskRiskMatrixImpactId == impact.RiskMatrixImpactId;

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "classification-container");
            // Keying rows by impact id keeps each row's radios and dropdown paired with the same
            // impact when the filtered list changes or reorders.
            builder.SetKey(impact.RiskMatrixImpactId);

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "classifications-impact");
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "width-80");
            builder.AddContent(51, impact.Impact);
            builder.CloseElement();
            builder.AddMarkupContent(52, "\r\n                        ");
            builder.OpenComponent<SfRadioButton<Guid?>>(53);
            builder.AddComponentParameter(54, "CssClass", "width-20");
            // The lambda captures this iteration's impact, so each radio reports its own row to
            // UpdateActualSeverity.
            builder.AddComponentParameter(55, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => ViewModel.UpdateActualSeverity(impact)));
            builder.AddComponentParameter(56, "Value", impact.RiskMatrixImpactId.ToString());
            builder.AddComponentParameter(57, "Disabled", !ViewModel.IsEdit);
            // All rows share this Name, grouping them into one radio set; the radio whose Value
            // matches the Checked id shows as selected.
            builder.AddComponentParameter(58, "Name", "actualseverity");
            builder.AddComponentParameter(59, "Checked", ViewModel.CategoryClassification.ActualSeverityRiskMatrixImpactId);
            // Two-way binding writes the picked id straight into the classification, separate from
            // the UpdateActualSeverity call wired to onchange.
            builder.AddComponentParameter(60, "CheckedChanged", EventCallback.Factory.Create<Guid?>(this, value =>
            {
                ViewModel.CategoryClassification.ActualSeverityRiskMatrixImpactId = value;
            }));
            // The expression identifies the bound property for the component's binding, matching
            // the Checked and CheckedChanged pair.
            builder.AddComponentParameter(61, "CheckedExpression", (Expression<Func<Guid?>>)(() => ViewModel.CategoryClassification.ActualSeverityRiskMatrixImpactId));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(62, "\r\n                    ");

            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "classifications-rating");
            builder.OpenComponent<SfRadioButton<Guid?>>(66);
            builder.AddComponentParameter(67, "CssClass", "width-20");
            builder.AddComponentParameter(68, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => ViewModel.UpdatePotentialRisk(impact)));
            builder.AddComponentParameter(69, "Value", impact.RiskMatrixImpactId.ToString());
            // Potential risk cannot be lower than actual severity: with an actual severity of
            // Order 3, rows of Order 1 and 2 are disabled while Order 3 and above stay selectable.
            // Everything is disabled outside edit mode.
            builder.AddComponentParameter(70, "Disabled", !ViewModel.IsEdit || impact.Order < ViewModel.ActualSeverityOrder);
            builder.AddComponentParameter(71, "Name", "potentialrisk");
            builder.AddComponentParameter(72, "Checked", ViewModel.CategoryClassification.PotentialRiskRiskMatrixImpactId);
            builder.AddComponentParameter(73, "CheckedChanged", EventCallback.Factory.Create<Guid?>(this, value =>
            {
                ViewModel.CategoryClassification.PotentialRiskRiskMatrixImpactId = value;
            }));
            // Same binding pattern as the actual severity radio, but on the potential risk field
            // and the "potentialrisk" group.
            builder.AddComponentParameter(74, "CheckedExpression", (Expression<Func<Guid?>>)(() => ViewModel.CategoryClassification.PotentialRiskRiskMatrixImpactId));
            builder.CloseComponent();
            builder.AddMarkupContent(75, "\r\n                        ");

            builder.OpenComponent<SfDropDownList<Guid?, RiskMatrixLikelihoodModel>>(76);
            // The cast matches DataSource to the dropdown's declared item type.
            builder.AddComponentParameter(77, "DataSource", (IEnumerable<RiskMatrixLikelihoodModel>)ViewModel.CaseSnapshot.RiskMatrixLikelihoods);
            builder.AddComponentParameter(78, "Placeholder", isPotentialRisk ? "Select Likelihood" : "");
            builder.AddComponentParameter(79, "FloatLabelType", FloatLabelType.Never);
            builder.AddComponentParameter(80, "CssClass", "width-60");
            builder.AddComponentParameter(81, "Enabled", ViewModel.IsEdit && isPotentialRisk);
            // Non-potential-risk rows get null so they show no likelihood even though the
            // classification holds one.
            builder.AddComponentParameter(82, "Value", isPotentialRisk ? ViewModel.CategoryClassification.RiskMatrixLikelihoodId : null);
            // Unlike the radios, the likelihood choice is not written directly; UpdateLikelihood
            // receives the row's impact with the new id.
            builder.AddComponentParameter(83, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, args => ViewModel.UpdateLikelihood(impact, args)));
            builder.AddAttribute(84, "ChildContent", (RenderFragment)(dropDownBuilder =>
            {
                dropDownBuilder.OpenComponent<DropDownListFieldSettings>(85);
                // Field settings map the dropdown's value to RiskMatrixLikelihoodId and its text
                // to Name on each likelihood model.
                dropDownBuilder.AddComponentParameter(86, "Value", "RiskMatrixLikelihoodId");
                dropDownBuilder.AddComponentParameter(87, "Text", "Name");
                dropDownBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(88, "\r\n                        ");

            builder.OpenElement(89, "div");
            builder.AddAttribute(90, "class", "width-20");
            builder.OpenComponent<RiskRatingComponent>(92);
            // The classification's score is shown only on the potential risk row; other rows pass
            // null.
            builder.AddComponentParameter(93, "RiskMatrixScoreId", isPotentialRisk ? ViewModel.CategoryClassification.RiskMatrixScoreLocation?.RiskMatrixScoreId : null);
            builder.AddComponentParameter(94, "RiskMatrixCaseSnapshot", ViewModel.CaseSnapshot);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Closes the classifications block, then the outer grid container opened at the start.
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Disposes resources used by the component.
    /// </summary>
    public void Dispose() => ViewModel?.Dispose();
}
