/*
 * Edits a risk matrix in an admin screen, where each cell pairs one likelihood with one severity
 * and may hold one score. Init loads the matrix, scores, likelihoods and severities and builds the
 * cell grid before it subscribes to the score and matrix streams. Cell and score clicks change
 * selection and assignments, and each edit compares the cells with a baseline copy of the loaded
 * matrix to enable or disable Undo and Save. Saving sends only the cells that hold a score, and a
 * pushed matrix or Undo remaps the existing cells and resets the baseline.
 */
using Comet.Common.Enums;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Model.RiskMatrixSeverity;
using Comet.Services.Interface;
using Comet.Shared;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrix
{
    public class RiskMatrixAdminViewModel : ViewModelBase, IDisposable
    {
        private readonly IRiskMatrixUiService riskMatrixUiService;
        private readonly IRiskMatrixAdminUiService riskMatrixAdminUiService;
        private readonly IRiskMatrixScoreUiService riskMatrixScoreUiService;
        private readonly IToastUiService toastUiService;
        /// <summary>
        /// Holds the two subscriptions made in Init so that Dispose ends both.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        private bool isInitialized;
        /// <summary>
        /// Baseline that OnRiskMatrixUpdated compares cells against; it is replaced in LoadModels
        /// and in OnNextRiskMatrix.
        /// </summary>
        private RiskMatrixModel originalRiskMatrix;
        private List<RiskMatrixLikelihoodModel> likelihoods;
        private List<RiskMatrixSeverityModel> severities;
        private List<ScoreViewModel> scores;
        private RiskMatrixModel riskMatrix;

        public RiskMatrixAdminViewModel(
            IRiskMatrixUiService riskMatrixUiService,
            IRiskMatrixAdminUiService riskMatrixAdminUiService,
            IRiskMatrixScoreUiService riskMatrixScoreUiService,
            IToastUiService toastUiService)
        {
            this.riskMatrixUiService = riskMatrixUiService;
            this.riskMatrixAdminUiService = riskMatrixAdminUiService;
            this.toastUiService = toastUiService;
            this.riskMatrixScoreUiService = riskMatrixScoreUiService;

            this.SelectAllCellsButton = new ButtonViewModel(string.Empty, this.OnSelectAllClicked, null);
            // The two clear buttons receive ClearButtonDisabled, which returns true while no cell
            // is selected.
            this.ClearCellSelectionButton = new ButtonViewModel(string.Empty, this.OnClearSelectionClicked, this.ClearButtonDisabled);
            this.ClearSelectedCellValuesButton = new ButtonViewModel(string.Empty, this.OnClearScoreValues, this.ClearButtonDisabled);
            // Undo and Save start disabled and are enabled only by OnRiskMatrixUpdated once a cell
            // differs from the baseline.
            this.UndoButton = new ButtonViewModel(string.Empty, this.OnUndo, null) { Disabled = true };
            this.SaveRiskMatrixButton = new ButtonViewModel(string.Empty, this.SaveRiskMatrix, null) { Disabled = true };
        }

        public ButtonViewModel SelectAllCellsButton { get; }
        public ButtonViewModel ClearCellSelectionButton { get; }
        public ButtonViewModel ClearSelectedCellValuesButton { get; }
        public ButtonViewModel UndoButton { get; }
        public ButtonViewModel SaveRiskMatrixButton { get; }
        public List<RiskMatrixCellViewModel> RiskMatrixCells { get; } = new List<RiskMatrixCellViewModel>();

        #region Public Properties

        public bool IsInitialized
        {
            get => this.isInitialized;
            set => SetValue(ref this.isInitialized, value);
        }

        public List<RiskMatrixLikelihoodModel> Likelihoods
        {
            get => this.likelihoods;
            set => SetValue(ref this.likelihoods, value);
        }

        public List<RiskMatrixSeverityModel> Severities
        {
            get => this.severities;
            set => SetValue(ref this.severities, value);
        }

        public List<ScoreViewModel> Scores
        {
            get => this.scores;
            set => SetValue(ref this.scores, value);
        }

        public RiskMatrixModel RiskMatrix
        {
            get => this.riskMatrix;
            set => SetValue(ref this.riskMatrix, value);
        }


        private RiskMatrixScoreModel selectedScore;

        public RiskMatrixScoreModel SelectedScore
        {
            get => this.selectedScore;
            set => SetValue(ref this.selectedScore, value);
        }


        #endregion

        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }

        #region Controller Logic

        /// <summary>
        /// LoadModels must finish first so that cells and Scores exist before either stream
        /// delivers a value. IsInitialized is set last, so OnNextScores ignores any scores pushed
        /// before then.
        /// </summary>
        public async Task Init()
        {
            await this.LoadModels();

            this.subscriptionSink.Add(
                this.riskMatrixScoreUiService.Scores.Subscribe(this.OnNextScores)
            );

            this.subscriptionSink.Add(
                this.riskMatrixAdminUiService.RiskMatrix.Subscribe(this.OnNextRiskMatrix)
            );

            this.IsInitialized = true;
        }

        public async Task SaveRiskMatrix()
        {

            // Empty cells are left out of the update, so in a 5 by 5 grid with 3 cleared cells, 22
            // locations are sent.
            List<RiskMatrixScoreLocationUpdateModel> scoreLocations = this.RiskMatrixCells.Where(r => r.Score != null).Select(c => new RiskMatrixScoreLocationUpdateModel()
            {
                RiskMatrixLikelihoodId = c.Likelihood.RiskMatrixLikelihoodId,
                RiskMatrixSeverityId = c.Severity.RiskMatrixSeverityId,
                RiskMatrixScoreId = c.Score.RiskMatrixScoreId
            }).ToList();

            RiskMatrixUpdateModel model = new RiskMatrixUpdateModel
            {
                RiskMatrixId = this.RiskMatrix.RiskMatrixId,
                RiskMatrixScoreLocations = scoreLocations
            };

            // If the update throws, no toast is shown. Save does not reset the buttons or the
            // baseline itself; only OnNextRiskMatrix does that.
            await this.riskMatrixAdminUiService.UpdateRiskMatrix(model);
            this.toastUiService.ShowToast("Risk Matrix Admin", "Risk Matrix saved.", ToastEnum.ToastStyle.Success);
        }

        public async Task LoadModels()
        {
            // get the risk matrix
            this.RiskMatrix = await this.riskMatrixUiService.GetRiskMatrix();
            this.originalRiskMatrix = this.RiskMatrix.Copy();

            // get the scores
            List<RiskMatrixScoreModel> scores = await this.riskMatrixUiService.GetRiskMatrixScores();
            this.Scores = scores.Select(s => new ScoreViewModel(s, this.OnScoreClicked)).ToList();

            // get the likelihoods
            List<RiskMatrixLikelihoodModel> likelihoods = await this.riskMatrixUiService.GetRiskMatrixLikelihoods();
            // Likelihoods run ascending by Order and severities descending, so cells are added row
            // by row with the highest severity first. With orders 1 to 3 for each, the cells run
            // (severity 3, likelihood 1), (3, 2), (3, 3), (2, 1) and so on.
            this.Likelihoods = likelihoods.OrderBy(l => l.Order).ToList();

            // get the severities
            List<RiskMatrixSeverityModel> severities = await this.riskMatrixUiService.GetRiskMatrixSeverities();
            this.Severities = severities.OrderByDescending(s => s.Order).ToList();

            // set up the cells
            this.RiskMatrixCells.Clear();
            foreach (RiskMatrixSeverityModel severity in this.Severities)
            {
                foreach (RiskMatrixLikelihoodModel likelihood in this.Likelihoods)
                {
                    // The first location that matches the likelihood and severity ids wins.
                    RiskMatrixScoreLocationModel riskMatrixScore = this.RiskMatrix.RiskMatrixScoreLocations.FirstOrDefault(s => s.RiskMatrixLikelihoodId == likelihood.RiskMatrixLikelihoodId && s.RiskMatrixSeverityId == severity.RiskMatrixSeverityId);
                    // A location whose score id is missing from Scores leaves the cell empty.
                    ScoreViewModel riskMatrixScoreView = riskMatrixScore == null ? null : this.Scores.FirstOrDefault(s => s.Score.RiskMatrixScoreId == riskMatrixScore.RiskMatrixScoreId);


                    RiskMatrixCellViewModel cell = new RiskMatrixCellViewModel(this.OnCellClick)
                    {
                        Likelihood = likelihood,
                        Severity = severity,
                        Score = riskMatrixScoreView?.Score,
                        IsSelected = false
                    };

                    this.RiskMatrixCells.Add(cell);
                }
            }
        }

        /// <summary>
        /// Replaces each scored cell's model with the pushed model of the same id, which refreshes
        /// values such as the colour. A cell whose score id is absent from the new list becomes
        /// empty.
        /// </summary>
        public void OnNextScores(List<RiskMatrixScoreModel> scores)
        {
            if (!this.IsInitialized || scores == null)
            {
                return;
            }

            // Loop through the cells, get the score and update the name and colour
            foreach (RiskMatrixCellViewModel cell in this.RiskMatrixCells.Where(c => c.Score != null))
            {
                cell.Score = scores.FirstOrDefault(s => s.RiskMatrixScoreId == cell.Score.RiskMatrixScoreId);
            }

            // update selected score
            if (this.SelectedScore != null)
            {
                // The selected score becomes null if it is no longer in the pushed list.
                this.SelectedScore = scores.FirstOrDefault(s => s.RiskMatrixScoreId == this.SelectedScore.RiskMatrixScoreId);
            }

            // need to set as the risk matrix has now been updated
            this.OnRiskMatrixUpdated();

            this.Scores = scores.Select(s => new ScoreViewModel(s, this.OnScoreClicked)).ToList();
        }

        /// <summary>
        /// Empties and deselects every selected cell; unselected cells keep their scores.
        /// </summary>
        public void OnClearScoreValues()
        {
            foreach (RiskMatrixCellViewModel cell in this.RiskMatrixCells.Where(c => c.IsSelected))
            {
                cell.Score = null;
                cell.IsSelected = false;
            }

            // need to set as the risk matrix has now been updated
            this.OnRiskMatrixUpdated();
        }

        public void OnUndo()
        {
            // Reapplies the baseline through the same path as a pushed matrix, which also takes a
            // fresh copy and disables Undo and Save.
            this.OnNextRiskMatrix(this.originalRiskMatrix);
        }

        public void OnSelectAllClicked()
        {
            foreach (RiskMatrixCellViewModel cell in this.RiskMatrixCells)
            {
                cell.IsSelected = true;
            }
        }

        public void OnClearSelectionClicked()
        {
            foreach (RiskMatrixCellViewModel cell in this.RiskMatrixCells)
            {
                cell.IsSelected = false;
            }
        }

        /// <summary>
        /// Toggles selection. Clicking a scored cell also shows its score as the selected score,
        /// while an empty cell leaves the selected score unchanged.
        /// </summary>
        public void OnCellClick(RiskMatrixCellViewModel cell)
        {
            cell.IsSelected = !cell.IsSelected;

            if (cell.Score != null)
            {
                this.SelectedScore = cell.Score;
            }
        }

        public string GetCellCssClass(RiskMatrixCellViewModel cell)
        {
            return cell.IsSelected ? "selected cell" : "cell";
        }

        public string GetCellBackgroundColor(RiskMatrixCellViewModel cell)
        {
            // Empty cells fall back to a fixed colour.
            return cell.Score?.Colour ?? "#F1F1F1";
        }

        /// <summary>
        /// With cells selected, the score goes to all of them and they are deselected. Without a
        /// selection, only the selected score changes, which lets the guidance be shown.
        /// </summary>
        public void OnScoreClicked(RiskMatrixScoreModel score)
        {
            if (this.RiskMatrixCells.Any(c => c.IsSelected))
            {
                foreach (RiskMatrixCellViewModel cell in this.RiskMatrixCells.Where(c => c.IsSelected))
                {
                    cell.Score = score;
                    cell.IsSelected = false;
                }

                // need to set as the risk matrix has now been updated
                this.OnRiskMatrixUpdated();
            }

            this.SelectedScore = score;
        }

        public bool RiskMatrixComplete
        {
            get
            {
                // Also true when the grid has no cells, since All returns true for an empty
                // sequence.
                return this.RiskMatrixCells.All(c => c.Score != null);
            }
        }

        public bool CanShowRiskMatrix
        {
            get
            {
                // The grid needs at least one likelihood and one severity to have any cells.
                return this.Likelihoods.Count > 0 && this.Severities.Count > 0;
            }
        }

        public bool CanShowGuidance()
        {
            return this.SelectedScore != null && !string.IsNullOrEmpty(this.SelectedScore.GuidanceText);
        }

        private bool ClearButtonDisabled()
        {
            return this.RiskMatrixCells.All(c => !c.IsSelected);
        }

        /// <summary>
        /// Finds each cell's baseline location by its likelihood and severity ids and stops at the
        /// first cell whose score differs. For example, if one cell changes from score 4 to score
        /// 2, or is cleared, both buttons are enabled. If it is set back to 4, every cell matches
        /// again and both are disabled.
        /// </summary>
        private void OnRiskMatrixUpdated()
        {
            bool enableSave = false;

            foreach (RiskMatrixCellViewModel currentCell in this.RiskMatrixCells)
            {
                RiskMatrixScoreLocationModel originalScore = this.originalRiskMatrix.RiskMatrixScoreLocations.FirstOrDefault(r => r.RiskMatrixLikelihoodId == currentCell.Likelihood.RiskMatrixLikelihoodId && r.RiskMatrixSeverityId == currentCell.Severity.RiskMatrixSeverityId);

                if (!currentCell.ScoreSameAs(originalScore))
                {
                    enableSave = true;
                    break;
                }
            }

            this.UndoButton.Disabled = !enableSave;
            this.SaveRiskMatrixButton.Disabled = !enableSave;
        }

        /// <summary>
        /// Updates the existing cells rather than rebuilding them, so the grid keeps the
        /// likelihoods and severities read in LoadModels. Scores are resolved through the Scores
        /// list, and a cell with no location or an unknown score id becomes empty.
        /// </summary>
        private void OnNextRiskMatrix(RiskMatrixModel riskMatrix)
        {
            // need to update values of list
            foreach (RiskMatrixCellViewModel cell in this.RiskMatrixCells)
            {
                RiskMatrixScoreLocationModel location = riskMatrix.RiskMatrixScoreLocations.FirstOrDefault(l => l.RiskMatrixLikelihoodId == cell.Likelihood.RiskMatrixLikelihoodId && l.RiskMatrixSeverityId == cell.Severity.RiskMatrixSeverityId);
                ScoreViewModel riskMatrixScoreView = location == null ? null : this.Scores.FirstOrDefault(s => s.Score.RiskMatrixScoreId == location.RiskMatrixScoreId);
                cell.Score = riskMatrixScoreView?.Score;
            }

            this.RiskMatrix = riskMatrix;
            // The incoming matrix becomes the new baseline, so no cell differs from it and both
            // buttons are disabled.
            this.originalRiskMatrix = riskMatrix.Copy();

            // reset the save button
            this.SaveRiskMatrixButton.Disabled = true;
            this.UndoButton.Disabled = true;
        }

        #endregion
    }

    /// <summary>
    /// A single grid cell. Either a synchronous or an asynchronous click callback is set, depending
    /// on which constructor is used; the view model above uses the synchronous one.
    /// </summary>
    public class RiskMatrixCellViewModel
    {
        private readonly Func<RiskMatrixCellViewModel, Task> onClickAsync;
        private readonly Action<RiskMatrixCellViewModel> onClick;

        public RiskMatrixCellViewModel(Action<RiskMatrixCellViewModel> onClick)
        {
            this.onClick = onClick;
        }

        public RiskMatrixCellViewModel(Func<RiskMatrixCellViewModel, Task> onClickAsync)
        {
            this.onClickAsync = onClickAsync;
        }

        public RiskMatrixScoreModel Score { get; set; }
        public RiskMatrixSeverityModel Severity { get; set; }
        public RiskMatrixLikelihoodModel Likelihood { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Two empty sides count as the same. One empty and one filled side count as different, and
        /// otherwise only the score ids are compared.
        /// </summary>
        public bool ScoreSameAs(RiskMatrixScoreLocationModel model)
        {
            if (model == null && this.Score == null)
            {
                return true;
            }
            else if (model == null)
            {
                return false;
            }
            else if (this.Score == null)
            {
                return false;
            }

            return model.RiskMatrixScoreId == this.Score.RiskMatrixScoreId;
        }

        /// <summary>
        /// The synchronous callback runs first. A completed task is returned when no asynchronous
        /// callback was given.
        /// </summary>
        public Task Click()
        {
            this.onClick?.Invoke(this);
            return this.onClickAsync != null ? this.onClickAsync(this) : Task.CompletedTask;
        }
    }

    /// <summary>
    /// Wraps a score with the callback that LoadModels and OnNextScores pass in, which is
    /// OnScoreClicked, so clicking a score in the list assigns or selects it.
    /// </summary>
    public class ScoreViewModel
    {
        private readonly Action<RiskMatrixScoreModel> onClick;

        public ScoreViewModel(RiskMatrixScoreModel score, Action<RiskMatrixScoreModel> onClick)
        {
            this.onClick = onClick;
            this.Score = score;
        }

        public RiskMatrixScoreModel Score { get; }

        public void Click()
        {
            this.onClick(this.Score);
        }
    }
}
