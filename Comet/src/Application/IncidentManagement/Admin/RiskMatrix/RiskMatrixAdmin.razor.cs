/*
 * Renders the risk matrix admin page, where tiles on a likelihood-by-severity grid are selected
 * and given a score. The component draws markup and the view model holds the state and decides
 * what happens. Each click, button and score pick is handed to a view model member. The view model
 * then raises PropertyChanged, and the handler set up in OnInitializedAsync re-renders the page.
 * Nothing past the card header is drawn until the view model reports that it is initialized.
 */
using Comet.Blazor.Common.Common;
using Comet.Shared;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrix;

/// <summary>
/// Both routes map to this same component, so a link to either path opens the same page.
/// </summary>
[Route("/admin/riskmatrix")]
[Route("/incidentmanagement/admin/riskmatrix")]
[HasIncidentManagementPermissions]
[Layout(typeof(MainLayout))]
public class RiskMatrixAdmin : ComponentBase, IDisposable {
	/// <summary>
	/// Added as a bare attribute to every element built here, and the same literal is written into
	/// each raw markup string below, so a change must be made in both places for the scoped styles
	/// to keep matching.
	/// </summary>
	private const string ScopeId = "b-cfdo05rfat";
	/// <summary>
	/// Pixel edge of one tile and of one axis sub-header, used to size the grid; the literal 88px
	/// styles below repeat this value and must change with it.
	/// </summary>
	private const int TileSize = 88;
	/// <summary>
	/// Pixel width set aside for the severity header column when the total grid width is worked
	/// out.
	/// </summary>
	private const int SeverityHeaderWidth = 150;

	/// <summary>
	/// All page state, button states and click handlers come from this view model; the component
	/// keeps no state of its own.
	/// </summary>
	[Inject]
	private RiskMatrixAdminViewModel ViewModel { get; set; }
	/// <summary>
	/// The handler is attached before Init is awaited, so property changes raised while Init runs
	/// also trigger a re-render.
	/// </summary>
	protected override async Task OnInitializedAsync() {
		ViewModel.PropertyChanged += async (sender, e) => {
			// InvokeAsync moves StateHasChanged onto the renderer's synchronization context,
			// because PropertyChanged may be raised from code that is not running there.
			await InvokeAsync(StateHasChanged);
		};
		await ViewModel.Init();
	}
	/// <summary>
	/// Disposing the view model is how its resources are released when the page goes away; the null
	/// check covers a component disposed before injection filled the property.
	/// </summary>
	public void Dispose() {
		ViewModel?.Dispose();
	}

	/// <summary>
	/// Sequence numbers are fixed per source position, not counted at run time, so Blazor's diff
	/// can match frames between renders; new frames need new, unique constants.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "content-scrolling-container");
		builder.AddAttribute(2, ScopeId);
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "row h-100");
		builder.AddAttribute(5, ScopeId);
		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "col-md-12 h-100");
		builder.AddAttribute(8, ScopeId);
		builder.OpenComponent<SfCard>(9);
		builder.AddComponentParameter(10, "CssClass", "h-100 risk-matrix-card");
		builder.AddAttribute(11, "ChildContent", (RenderFragment)(cardBuilder => {
			cardBuilder.OpenComponent<CardHeader>(12);
			cardBuilder.AddComponentParameter(13, "Title", "Risk Matrix Definition");
			cardBuilder.CloseComponent();
			cardBuilder.AddMarkupContent(14, "\r\n                ");
			cardBuilder.OpenComponent<CardContent>(15);
			// The card body is a method group, so it is rebuilt from the view model's current
			// state on every render of the card.
			cardBuilder.AddAttribute(16, "ChildContent", (RenderFragment)RenderCardContent);
			cardBuilder.CloseComponent();
		}));
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	private void RenderCardContent(RenderTreeBuilder builder) {
		// During the first render Init is usually still pending, so only the card header shows;
		// the div opened below is closed at the end of this method only on this path.
		if (!ViewModel.IsInitialized) {
			return;
		}
		builder.OpenElement(17, "div");
		builder.AddAttribute(18, "class", "d-flex flex-column h-100");
		builder.AddAttribute(19, ScopeId);
		// With no likelihoods or severities there is no grid to draw, so only the warning in the
		// else branch is shown.
		if (ViewModel.CanShowRiskMatrix) {
			if (ViewModel.RiskMatrixComplete) {
				builder.AddMarkupContent(20, "<div class=\"d-flex align-items-center success\" b-cfdo05rfat><span class=\"fas fa-check-circle success-icon\" b-cfdo05rfat></span>\r\n                                        <span b-cfdo05rfat>The RAM is complete, all tiles have a score assigned.</span></div>");
			} else {
				builder.AddMarkupContent(21, "<div class=\"d-flex align-items-center warning\" b-cfdo05rfat><span class=\"fas fa-exclamation-circle warning-icon\" b-cfdo05rfat></span>\r\n                                        <span b-cfdo05rfat>This RAM is incomplete, please assign a score to all tiles to complete.</span></div>");
			}
			builder.OpenElement(22, "div");
			builder.AddAttribute(23, "class", "d-flex risk-matrix-card-content");
			builder.AddAttribute(24, ScopeId);
			builder.OpenElement(25, "div");
			builder.AddAttribute(26, "class", "d-flex flex-column w-50 h-100");
			builder.AddAttribute(27, ScopeId);
			builder.AddMarkupContent(28, "<div class=\"title\" b-cfdo05rfat>\r\n                                            Select tile to set score\r\n                                        </div>\r\n                                        ");

			builder.OpenElement(29, "div");
			builder.AddAttribute(30, "class", "d-flex align-items-start flex-wrap w-100");
			builder.AddAttribute(31, ScopeId);
			// The helper methods continue this method's sequence range (35–39, 44–47 and so on),
			// so those numbers must stay unique across this method and the helpers.
			builder.OpenComponent<SfTooltip>(32);
			builder.AddComponentParameter(33, "Content", "Clear selection");
			builder.AddAttribute(34, "ChildContent", (RenderFragment)RenderClearSelectionButton);
			builder.CloseComponent();
			builder.AddMarkupContent(40, "\r\n                                            ");
			builder.OpenComponent<SfTooltip>(41);
			builder.AddComponentParameter(42, "Content", "Select all");
			builder.AddAttribute(43, "ChildContent", (RenderFragment)RenderSelectAllButton);
			builder.CloseComponent();
			builder.AddMarkupContent(48, "\r\n                                            ");
			builder.OpenComponent<SfTooltip>(49);
			builder.AddComponentParameter(50, "Content", "Delete score value");
			builder.AddAttribute(51, "ChildContent", (RenderFragment)RenderDeleteScoreButton);
			builder.CloseComponent();
			builder.AddMarkupContent(57, "\r\n                                            ");
			builder.OpenComponent<SfTooltip>(58);
			builder.AddComponentParameter(59, "Content", "Undo changes");
			builder.AddAttribute(60, "ChildContent", (RenderFragment)RenderUndoButton);
			builder.CloseComponent();
			builder.AddMarkupContent(66, "\r\n                                            ");
			builder.OpenComponent<SfTooltip>(67);
			builder.AddComponentParameter(68, "Content", "Save Changes");
			builder.AddAttribute(69, "ChildContent", (RenderFragment)RenderSaveButton);
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(76, "\r\n                                        ");

			// Width is the severity header column plus one tile per likelihood, for example 150 +
			// 5 × 88 = 590px; the header row and the tile row both use it, so their columns line
			// up.
			var matrixWidth = SeverityHeaderWidth + ViewModel.Likelihoods.Count * TileSize;

			builder.OpenElement(77, "div");
			builder.AddAttribute(78, "class", "d-flex flex-column align-self-center overflow-auto h-100 w-100");
			builder.AddAttribute(79, ScopeId);

			// Likelihood axis
			builder.OpenElement(80, "div");
			builder.AddAttribute(81, "class", "d-flex");
			builder.AddAttribute(82, "style", $"width: {matrixWidth}px;");
			builder.AddAttribute(83, ScopeId);
			builder.AddMarkupContent(84, "<div class=\"d-flex align-items-start flex-wrap h-width\" b-cfdo05rfat></div>\r\n                                                ");
			builder.OpenElement(85, "div");
			builder.AddAttribute(86, "class", "d-flex flex-grow-1 flex-column");
			builder.AddAttribute(87, ScopeId);
			builder.AddMarkupContent(88, "<div class=\"axis-header axis-header-x d-flex align-items-center justify-content-center flex-grow-1\" b-cfdo05rfat>Likelihood</div>\r\n                                                    ");
			builder.OpenElement(89, "div");
			builder.AddAttribute(90, "class", "d-flex flex-grow-1");
			builder.AddAttribute(91, ScopeId);
			// One header cell per likelihood, in list order; each header sits above the tile
			// column in the same position.
			foreach (var likelihood in ViewModel.Likelihoods) {
				builder.OpenComponent<SfTooltip>(92);
				builder.AddComponentParameter(93, "Height", "100px");
				builder.AddComponentParameter(94, "Width", "200px");
				// The tooltip lambda captures the loop variable, and foreach gives each iteration
				// its own variable, so each tooltip shows its own likelihood's name and
				// description.
				builder.AddAttribute(95, "ContentTemplate", (RenderFragment)(tooltipBuilder => {
					tooltipBuilder.OpenElement(96, "div");
					tooltipBuilder.AddAttribute(97, ScopeId);
					tooltipBuilder.OpenElement(98, "p");
					tooltipBuilder.AddAttribute(99, ScopeId);
					tooltipBuilder.AddMarkupContent(100, "<b b-cfdo05rfat>Name:</b> ");
					tooltipBuilder.AddContent(101, likelihood.Name);
					tooltipBuilder.CloseElement();
					tooltipBuilder.AddMarkupContent(102, "\r\n                                                                        ");
					tooltipBuilder.OpenElement(103, "p");
					tooltipBuilder.AddAttribute(104, ScopeId);
					tooltipBuilder.AddMarkupContent(105, "<b b-cfdo05rfat>Description:</b> ");
					tooltipBuilder.AddContent(106, likelihood.Description);
					tooltipBuilder.CloseElement();
					tooltipBuilder.CloseElement();
				}));
				builder.AddAttribute(107, "ChildContent", (RenderFragment)(headerBuilder => {
					headerBuilder.OpenElement(108, "div");
					headerBuilder.AddAttribute(109, "class", "d-flex flex-column align-items-center");
					// Fixed at 88px so each header is exactly one tile wide; it has to stay equal
					// to TileSize.
					headerBuilder.AddAttribute(110, "style", "width: 88px;");
					headerBuilder.AddAttribute(111, ScopeId);
					headerBuilder.OpenElement(112, "div");
					headerBuilder.AddAttribute(113, "class", "axis-sub-header-x");
					headerBuilder.AddAttribute(114, ScopeId);
					headerBuilder.AddContent(115, likelihood.Abbreviation);
					headerBuilder.CloseElement();
					headerBuilder.CloseElement();
				}));
				builder.CloseComponent();
			}
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(116, "\r\n                                            ");

			// Severity axis and tiles
			builder.OpenElement(117, "div");
			builder.AddAttribute(118, "class", "d-flex flex-grow-1");
			builder.AddAttribute(119, "style", $"width: {matrixWidth}px;");
			builder.AddAttribute(120, ScopeId);
			builder.OpenElement(121, "div");
			builder.AddAttribute(122, "class", "d-flex h-width");
			builder.AddAttribute(123, ScopeId);
			builder.OpenElement(124, "div");
			builder.AddAttribute(125, "class", "d-flex align-items-center justify-content-center");
			builder.AddAttribute(126, "style", "width: 130px");
			builder.AddAttribute(127, ScopeId);
			builder.OpenElement(128, "span");
			builder.AddAttribute(129, "class", "axis-header axis-header-y");
			builder.AddAttribute(130, "style", "width: 60px");
			builder.AddAttribute(131, ScopeId);
			builder.AddContent(132, "Severity");
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(133, "\r\n                                                    ");
			builder.OpenElement(134, "div");
			builder.AddAttribute(135, "class", "d-flex flex-grow-1 flex-column");
			builder.AddAttribute(136, ScopeId);
			// One row header per severity, stacked top to bottom in list order to match the rows
			// of tiles.
			foreach (var severity in ViewModel.Severities) {
				builder.OpenComponent<SfTooltip>(137);
				builder.AddComponentParameter(138, "Height", "100px");
				builder.AddComponentParameter(139, "Width", "200px");
				builder.AddAttribute(140, "ContentTemplate", (RenderFragment)(tooltipBuilder => {
					tooltipBuilder.OpenElement(141, "div");
					tooltipBuilder.AddAttribute(142, ScopeId);
					tooltipBuilder.OpenElement(143, "p");
					tooltipBuilder.AddAttribute(144, ScopeId);
					tooltipBuilder.AddMarkupContent(145, "<b b-cfdo05rfat>Name:</b> ");
					tooltipBuilder.AddContent(146, severity.Name);
					tooltipBuilder.CloseElement();
					tooltipBuilder.AddMarkupContent(147, "\r\n                                                                        ");
					tooltipBuilder.OpenElement(148, "p");
					tooltipBuilder.AddAttribute(149, ScopeId);
					tooltipBuilder.AddMarkupContent(150, "<b b-cfdo05rfat>Description:</b> ");
					tooltipBuilder.AddContent(151, severity.Description);
					tooltipBuilder.CloseElement();
					tooltipBuilder.CloseElement();
				}));
				builder.AddAttribute(152, "ChildContent", (RenderFragment)(headerBuilder => {
					headerBuilder.OpenElement(153, "div");
					headerBuilder.AddAttribute(154, "class", "d-flex align-items-center");
					// Height matches one tile so each severity label lines up with its row of
					// tiles.
					headerBuilder.AddAttribute(155, "style", "height: 88px;");
					headerBuilder.AddAttribute(156, ScopeId);
					headerBuilder.OpenElement(157, "div");
					headerBuilder.AddAttribute(158, "class", "axis-sub-header-abr-y");
					headerBuilder.AddAttribute(159, ScopeId);
					headerBuilder.AddContent(160, severity.Abbreviation);
					headerBuilder.CloseElement();
					headerBuilder.CloseElement();
				}));
				builder.CloseComponent();
			}
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(161, "\r\n                                                ");
			builder.OpenElement(162, "div");
			builder.AddAttribute(163, "class", "d-flex flex-grow-1 flex-wrap");
			// Height is one tile per severity, for example 4 severities × 88 = 352px. Tiles wrap
			// in list order, filling each row left to right, so the order of RiskMatrixCells
			// decides which likelihood and severity each tile sits under.
			builder.AddAttribute(164, "style", $"cursor: pointer; height: {TileSize * ViewModel.Severities.Count}px;");
			builder.AddAttribute(165, ScopeId);
			foreach (var cell in ViewModel.RiskMatrixCells) {
				builder.OpenElement(166, "div");
				// Using this component as the receiver makes Blazor re-render the page after the
				// cell's Click handler finishes, even without a PropertyChanged event.
				builder.AddAttribute(167, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, cell.Click));
				builder.AddAttribute(168, "class", "d-flex align-items-center justify-content-center");
				builder.AddAttribute(169, "style", "width: 88px; height: 88px;");
				builder.AddAttribute(170, ScopeId);
				builder.OpenElement(171, "div");
				// Selection and score styling come entirely from the view model; the component
				// only applies the class and colour it returns.
				builder.AddAttribute(172, "class", ViewModel.GetCellCssClass(cell));
				builder.AddAttribute(173, "style", "background-color: " + ViewModel.GetCellBackgroundColor(cell) + ";");
				builder.AddAttribute(174, ScopeId);
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(175, "\r\n                                    <div class=\"divider\" b-cfdo05rfat></div>\r\n                                    ");
			builder.OpenElement(176, "div");
			builder.AddAttribute(177, "class", "d-flex flex-column w-50 h-100 ram-scores-container-container");
			builder.AddAttribute(178, ScopeId);
			// The score list gets the selected score from the view model and sends clicks back to
			// it, so the view model alone decides what a score click does to the selected tiles.
			builder.OpenComponent<RamScoresContainer.RamScoresContainer>(179);
			builder.AddComponentParameter(180, "OnScoreClicked", EventCallback.Factory.Create<Comet.Model.RiskMatrixScore.RiskMatrixScoreModel>(this, ViewModel.OnScoreClicked));
			builder.AddComponentParameter(181, "SelectedScore", ViewModel.SelectedScore);
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();
		} else {
			// Shown when CanShowRiskMatrix is false; no buttons or tiles are rendered, so none of
			// the cell actions can be used.
			builder.AddMarkupContent(182, "<div class=\"d-flex align-items-center warning\" b-cfdo05rfat><span class=\"fas fa-exclamation-circle warning-icon\" b-cfdo05rfat></span>\r\n                                    <span b-cfdo05rfat>Please ensure Likelihoods and Severities have been created for the Risk Matrix.</span></div>");
		}
		builder.CloseElement();
	}

	/// <summary>
	/// Each toolbar helper wires an SfButton to one view model button object, reading its Click
	/// handler and Disabled flag at render time, so the enabled state follows the last render.
	/// </summary>
	private void RenderClearSelectionButton(RenderTreeBuilder builder) {
		builder.OpenComponent<SfButton>(35);
		builder.AddComponentParameter(36, "CssClass", "e-link primary-color");
		builder.AddComponentParameter(37, "IconCss", "far fa-minus-circle");
		builder.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ClearCellSelectionButton.Click));
		builder.AddComponentParameter(39, "Disabled", ViewModel.ClearCellSelectionButton.Disabled);
		builder.CloseComponent();
	}

	/// <summary>
	/// No Disabled parameter is set here, so Select all stays enabled while the grid is shown.
	/// </summary>
	private void RenderSelectAllButton(RenderTreeBuilder builder) {
		builder.OpenComponent<SfButton>(44);
		builder.AddComponentParameter(45, "CssClass", "e-link primary-color");
		builder.AddComponentParameter(46, "IconCss", "far fa-check-circle");
		builder.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.SelectAllCellsButton.Click));
		builder.CloseComponent();
	}

	private void RenderDeleteScoreButton(RenderTreeBuilder builder) {
		builder.OpenComponent<SfButton>(52);
		builder.AddComponentParameter(53, "CssClass", "e-link primary-color");
		builder.AddComponentParameter(54, "IconCss", "far fa-trash-alt");
		builder.AddComponentParameter(55, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ClearSelectedCellValuesButton.Click));
		builder.AddComponentParameter(56, "Disabled", ViewModel.ClearSelectedCellValuesButton.Disabled);
		builder.CloseComponent();
	}

	/// <summary>
	/// Undo is enabled or disabled only through UndoButton.Disabled; this helper only passes that
	/// flag and the click handler through.
	/// </summary>
	private void RenderUndoButton(RenderTreeBuilder builder) {
		builder.OpenComponent<SfButton>(61);
		builder.AddComponentParameter(62, "CssClass", "e-link primary-color");
		builder.AddComponentParameter(63, "IconCss", "far fa-undo");
		builder.AddComponentParameter(64, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.UndoButton.Click));
		builder.AddComponentParameter(65, "Disabled", ViewModel.UndoButton.Disabled);
		builder.CloseComponent();
	}

	/// <summary>
	/// The save button shows text rather than an icon, given through ChildContent; the other
	/// buttons use IconCss.
	/// </summary>
	private void RenderSaveButton(RenderTreeBuilder builder) {
		builder.OpenComponent<SfButton>(70);
		builder.AddComponentParameter(71, "CssClass", "e-link primary-color");
		builder.AddComponentParameter(72, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.SaveRiskMatrixButton.Click));
		builder.AddComponentParameter(73, "Disabled", ViewModel.SaveRiskMatrixButton.Disabled);
		builder.AddAttribute(74, "ChildContent", (RenderFragment)(contentBuilder => {
			contentBuilder.AddContent(75, "Save");
		}));
		builder.CloseComponent();
	}
}
