/*
 * Declares score operations: load one by id into Score, add (answering with the whole scoring
 * set), update, reorder by list and delete.
 */
using Comet.Model.ScoringSet;

namespace Comet.Services.Interface;

public interface IScoreUiService
{
    Task LoadScoreByIdAsync(Guid scoreId);
    Task<ScoringSetModel> AddScoreAsync(ScoreModel score);
    Task<ScoreModel> UpdateScoreAsync(Guid scoreId, ScoreModel score);
    Task UpdateOrderAsync(List<ScoreModel> scores);
    Task DeleteScoreFromScoringSetAsync(Guid scoreId);
    IObservable<ScoreModel> Score { get; }
}
