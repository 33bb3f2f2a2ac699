/*
 * View model for the RAM score tiles. InitAsync subscribes to the score service's Scores stream
 * and then asks the service to refresh, so each pushed list is copied into RiskMatrixScores.
 * Create, edit and delete only open modals or call the service; they never change the list here
 * directly.
 */
using Comet.Model.RiskMatrixScore;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Disposables;


namespace Comet.Application.IncidentManagement.Admin.RiskMatrix.RamScoresContainer;

public class RamScoresContainerViewModel : ViewModelBase, IDisposable
{
    private readonly IRiskMatrixScoreUiService riskMatrixScoreUiService;
    private readonly IIncidentManagementModalUiService incidentManagementModalUiService;
    private readonly ICometModalUiService cometModalUiService;
    /// <summary>
    /// Holds the Scores subscription so Dispose ends it. Each InitAsync call adds one more
    /// subscription.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();
    private List<RiskMatrixScoreModel> riskMatrixScores;

    public RamScoresContainerViewModel(IRiskMatrixScoreUiService riskMatrixScoreUiService,
        IIncidentManagementModalUiService incidentManagementModalUiService,
        ICometModalUiService cometModalUiService)
    {
        this.riskMatrixScoreUiService = riskMatrixScoreUiService;
        this.incidentManagementModalUiService = incidentManagementModalUiService;
        this.cometModalUiService = cometModalUiService;
    }

    public List<RiskMatrixScoreModel> RiskMatrixScores
    {
        get => riskMatrixScores;
        set => SetValue(ref riskMatrixScores, value);
    }

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public async Task InitAsync()
    {
        // The subscription comes before the refresh so that the list the refresh produces is not
        // missed.
        subscriptionSink.Add(riskMatrixScoreUiService.Scores.Subscribe(OnNextScores));
        await riskMatrixScoreUiService.RefreshScoresAsync();
    }

    public async Task ShowCreateRAMScoreDialog()
    {
        await incidentManagementModalUiService.ShowCreateRAMScoreModal();
    }

    private void OnNextScores(List<RiskMatrixScoreModel> scores)
    {
        RiskMatrixScores = scores;
    }

    public async Task ShowDeleteRAMScoreDialog(Guid scoreId)
    {
        // The score is deleted only when the user answers yes. Any change to RiskMatrixScores then
        // has to come through the Scores subscription.
        if (await cometModalUiService.ConfirmYesNoAsync("Delete RAM Score", "Are you sure you want to delete this RAM Score?"))
            await riskMatrixScoreUiService.DeleteScoreAsync(scoreId);
    }

    public async Task ShowEditRAMScoreDialog(Guid scoreId)
    {
        await incidentManagementModalUiService.ShowRAMScoreDialog(scoreId);
    }

    public string GetScoreTileBoxClass(Guid cellScoreId, Guid? selectedScoreId)
    {
        // Example: when both ids are equal, the tile gets "score-tile-box selected". A null
        // selectedScoreId never equals a Guid, so no tile is marked as selected.
        return cellScoreId == selectedScoreId ? "score-tile-box selected" : "score-tile-box";
    }
}
