using Comet.DialogSystem;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Shared.Abstractions;

namespace Comet.Application.IncidentManagement.Workflow.Step2.CaseRiskRatingModal;

/// <summary>
/// View model for the CaseRiskRatingModal component, which displays a modal dialog for selecting
/// a risk matrix score for a case. Allows users to update the risk rating and save
/// their selection, which gets passed back to a container component.
/// </summary>
public class CaseRiskRatingModalViewModel: ViewModelBase
{
    private RiskMatrixScoreLocationModel selectedScore;
    private ModalDialogReference modalDialogReference;

    /// <summary>
    /// Initializes a new instance of the <see cref="CaseRiskRatingModalViewModel"/> class.
    /// </summary>
    public CaseRiskRatingModalViewModel()
    {
    }

    /// <summary>
    /// Initializes the view model with the modal dialog reference.
    /// </summary>
    /// <param name="modalDialogReference">The reference to the modal dialog.</param>
    public void Init(ModalDialogReference modalDialogReference)
    {
        // Init must run before Save, since Save closes the dialog through this reference.
        this.modalDialogReference = modalDialogReference;
    }

    /// <summary>
    /// Gets or sets the selected risk matrix score location.
    /// </summary>
    public RiskMatrixScoreLocationModel SelectedScore
    {
        get => selectedScore;
        // SetValue on the base view model is used so that setting the score can notify bound views
        // of the change.
        set => SetValue(ref selectedScore, value);
    }

    /// <summary>
    /// Updates the selected score.
    /// </summary>
    /// <param name="score">The new risk matrix score location.</param>
    public void RiskMatrixScoreUpdated(RiskMatrixScoreLocationModel score) => SelectedScore = score;

    /// <summary>
    /// Saves the selected score and closes the modal dialog.
    /// </summary>
    public void Save() => modalDialogReference.Close(ModalDialogResult.Ok(SelectedScore));
}
