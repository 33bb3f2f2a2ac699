/*
 * Contract for risk matrix score administration: Scores streams the list to the UI, alongside
 * refresh, create, update, delete and single lookup by score id.
 */
using Comet.Model.RiskMatrixScore;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    public interface IRiskMatrixScoreUiService : IUiService
    {
        IObservable<List<RiskMatrixScoreModel>> Scores { get; }
        Task RefreshScoresAsync();
        Task CreateScoreAsync(RiskMatrixScoreUpdateModel model);
        Task UpdateScoreAsync(Guid scoreId, RiskMatrixScoreUpdateModel model);
        Task DeleteScoreAsync(Guid scoreId);
        Task<RiskMatrixScoreModel> GetScoreAsync(Guid scoreId);
    }
}
