/*
 * Builds and styles the grid of a risk matrix snapshot. Init stores the callback, the read-only
 * flag and the width, then LoadModels turns the snapshot's likelihoods, severities, scores and
 * score locations into one cell for each severity and likelihood pair. OnCellSelected ignores
 * clicks in read-only mode and otherwise lets the cell click, and each cell is built with
 * OnCellClick as its handler. OnCellClick moves the single selection and reports the cell's
 * location through the callback. The remaining methods derive CSS text, tooltip HTML and sizes
 * from the loaded lists and MatrixWidth, so LoadModels must run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Model.RiskMatrixSeverity;
using Comet.Resources.IncidentManagementModule.Admin.RiskMatrix.Snapshot;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrix.Snapshot;

public class RiskMatrixSnapshotViewModel : ViewModelBase
{
    /// <summary>
    /// These are the pixel sizes of the likelihood header row and the severity header column. The
    /// total height adds the row height, and the grid width subtracts the column width.
    /// </summary>
    private const int XHeaderHeight = 50;
    private const int YHeaderWidth = 50;
    private bool isInitialized;
    private List<RiskMatrixLikelihoodModel> likelihoods;
    private List<RiskMatrixSeverityModel> severities;
    private List<RiskMatrixScoreModel> scores;
    private int MatrixWidth = 650;
    private RiskMatrixModel riskMatrix;
    private bool readOnly;

    private EventCallback<RiskMatrixScoreLocationModel> riskMatrixScoreUpdated;

    public RiskMatrixSnapshotViewModel()
    {
        RiskMatrixCells = new List<RiskMatrixCellViewModel>();
    }

    /// <summary>
    /// This is the inline CSS width of the whole matrix, "650px" by default.
    /// </summary>
    public List<RiskMatrixCellViewModel> RiskMatrixCells { get; }

    public string MatrixWidthStyle => $"{MatrixWidth}px";

    public bool IsInitialized
    {
        get => isInitialized;
        set => SetValue(ref isInitialized, value);
    }

    public List<RiskMatrixLikelihoodModel> Likelihoods
    {
        get => likelihoods;
        set => SetValue(ref likelihoods, value);
    }

    public List<RiskMatrixSeverityModel> Severities
    {
        get => severities;
        set => SetValue(ref severities, value);
    }

    public List<RiskMatrixScoreModel> Scores
    {
        get => scores;
        set => SetValue(ref scores, value);
    }

    public RiskMatrixModel RiskMatrix
    {
        get => riskMatrix;
        set => SetValue(ref riskMatrix, value);
    }

    public void Init(EventCallback<RiskMatrixScoreLocationModel> riskMatrixScoreUpdated,
        RiskMatrixCaseSnapshotModel riskMatrixCaseSnapshotModel, List<RiskMatrixScoreLocationModel> selectedScoresLocations,
        int width,
        bool readOnly)
    {
        this.riskMatrixScoreUpdated = riskMatrixScoreUpdated;
        this.readOnly = readOnly;
        MatrixWidth = width;
        LoadModels(riskMatrixCaseSnapshotModel, selectedScoresLocations);
        this.riskMatrixScoreUpdated = riskMatrixScoreUpdated;
        IsInitialized = true;
    }

    public void LoadModels(RiskMatrixCaseSnapshotModel riskMatrixCaseSnapshotModel,
        List<RiskMatrixScoreLocationModel> selectedScoresLocations)
    {
        RiskMatrix = riskMatrixCaseSnapshotModel.RiskMatrix;
        Scores = riskMatrixCaseSnapshotModel.RiskMatrixScores.ToList();
        // Likelihoods are sorted ascending and severities descending, so cells are added row by
        // row from the highest severity down, with each row running left to right by likelihood.
        // With 3 severities and 4 likelihoods, the first four cells form the top row, which has
        // the highest severity.
        Likelihoods = riskMatrixCaseSnapshotModel.RiskMatrixLikelihoods.OrderBy(l => l.Order).ToList();
        Severities = riskMatrixCaseSnapshotModel.RiskMatrixSeverities.OrderByDescending(s => s.Order).ToList();

        RiskMatrixCells.Clear();

        foreach (var severity in Severities)
        {
            foreach (var likelihood in Likelihoods)
            {
                // A pair with no score location, or whose score id is not in Scores, gets a null
                // Score, so it cannot be selected and is drawn grey.
                var riskMatrixScore = RiskMatrix.RiskMatrixScoreLocations
                    .FirstOrDefault(s => s.RiskMatrixLikelihoodId == likelihood.RiskMatrixLikelihoodId &&
                                         s.RiskMatrixSeverityId == severity.RiskMatrixSeverityId);

                var score = riskMatrixScore == null ? null : Scores.FirstOrDefault(s => s.RiskMatrixScoreId == riskMatrixScore.RiskMatrixScoreId);

                var cell = new RiskMatrixCellViewModel(OnCellClick)
                {
                    Likelihood = likelihood,
                    Severity = severity,
                    Score = score,
                    IsSelected = score != null && selectedScoresLocations.Any(sl => sl != null &&
                                                                                    sl.RiskMatrixScoreId == score.RiskMatrixScoreId &&
                                                                                    sl.RiskMatrixLikelihoodId == likelihood.RiskMatrixLikelihoodId &&
                                                                                    sl.RiskMatrixSeverityId == severity.RiskMatrixSeverityId)
                };

                RiskMatrixCells.Add(cell);
            }
        }
    }

    /// <summary>
    /// Only one cell stays selected: the previous selection is cleared before this cell toggles.
    /// Clicking the selected cell clears and toggles it back, so it stays selected, as the callback
    /// again receives this cell's location.
    /// </summary>
    public async Task OnCellClick(RiskMatrixCellViewModel cell)
    {
        if (cell.Score != null)
        {
            var selectedCell = RiskMatrixCells.Find(c => c.IsSelected);
            if (selectedCell != null)
            {
                selectedCell.IsSelected = false;
            }

            cell.IsSelected = !cell.IsSelected;

            if (cell.Score != null)
            {
                var riskMatrixScoreLocation = new RiskMatrixScoreLocationModel
                {
                    RiskMatrixLikelihoodId = cell.Likelihood.RiskMatrixLikelihoodId,
                    RiskMatrixSeverityId = cell.Severity.RiskMatrixSeverityId,
                    RiskMatrixScoreId = cell.Score.RiskMatrixScoreId
                };

                await riskMatrixScoreUpdated.InvokeAsync(riskMatrixScoreLocation);
            }
        }
    }

    public async Task OnCellSelected(RiskMatrixCellViewModel cell)
    {
        // In read-only mode the click is dropped, so neither the selection nor the callback
        // changes.
        if (!readOnly)
        {
            await cell.Click();
        }
    }

    public string GetCellTooltip(RiskMatrixCellViewModel cell)
    {
        // Score values are HTML-encoded because the string is inserted as markup. A cell without a
        // score shows empty name and guidance after their labels.
        var tooltip = $@"<div>
                    <span><b>{Comet.Resources.IncidentManagementModule.Admin.RiskMatrix.Snapshot.RiskMatrixSnapshot.Score}</b>: {WebUtility.HtmlEncode(cell.Score?.Name)}</span>
                    <br/>
                    <span><b>{Comet.Resources.IncidentManagementModule.Admin.RiskMatrix.Snapshot.RiskMatrixSnapshot.Guidance}</b>: {WebUtility.HtmlEncode(cell.Score?.GuidanceText)}</span>
                    <br/>
                    <span><b>{Comet.Resources.IncidentManagementModule.Admin.RiskMatrix.Snapshot.RiskMatrixSnapshot.MinimumAction}</b>: {WebUtility.HtmlEncode(MinimumRequiredActionConstant.GetDescription(cell.Score?.MinimumRequiredAction))}</span>
                </div>  
                ";
        return tooltip;
    }

    public string GetWidthPercentageStyle()
    {
        // Splits 100% evenly and truncates to two decimals, so the columns never add up to more
        // than 100%. For example, 3 likelihoods give 10000 / 3 = 3333.33, floored to 3333, which
        // becomes 33.33%. An empty list throws DivideByZeroException.
        var width = decimal.Floor(10000 / (decimal)Likelihoods.Count) / 100;
        return FormattableString.Invariant($"{width:00.00}%");
    }

    public string GetHeightPercentageStyle()
    {
        // Rows use the same split: 6 severities give 1666.66, floored to 1666, which becomes
        // 16.66%.
        var height = decimal.Floor(10000 / (decimal)Severities.Count) / 100;
        return FormattableString.Invariant($"{height:00.00}%");
    }

    public string GetCellCssClass(RiskMatrixCellViewModel cell)
    {
        if (!cell.IsSelected)
        {
            return "cell";
        }
        return "selected cell";
    }

    public string GetCellBackgroundColor(RiskMatrixCellViewModel cell)
    {
        // A cell without a score falls back to a light grey.
        return cell.Score?.Colour ?? "#F1F1F1";
    }

    public string GetRiskMatrixHeightStyle()
    {
        // Keeps cells square, with each row as tall as one column is wide. With a width of 650 and
        // 4 likelihoods, the grid is 600 wide and a column is 150. With 3 severities that gives
        // 450, plus the 50 header, so 500.00px.
        var width = MatrixWidth - YHeaderWidth;
        var width_ = (decimal)1 / Likelihoods.Count;
        var height = width * width_ * Severities.Count + XHeaderHeight;
        return FormattableString.Invariant($"{height:00.00}px");
    }
}
