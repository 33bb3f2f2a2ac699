/*
 * Declares scoring set operations: add, update and delete, reads of one set by id or of all sets,
 * and choosing the current set. The loaded lists and the current set are exposed as observables.
 */
using Comet.Model.ScoringSet;

namespace Comet.Services.Interface;

public interface IScoringSetUiService
{
    Task<ScoringSetModel> AddScoringSetAsync(ScoringSetModel scoringSet);
    Task<ScoringSetModel> UpdateScoringSetAsync(ScoringSetModel scoringSet);
    Task DeleteScoringSetAsync(Guid scoringSetId);
    Task InitAsync();
    Task SetCurrentScoringSetAsync(ScoringSetModel selected);
    Task LoadCurrentScoringSetAsync();
    Task LoadAllScoringSetsAsync();
    Task<ScoringSetModel> GetScoringSetByIdAsync(Guid scoringSetId);
    IObservable<List<ScoringSetModel>> ScoringSets { get; }
    IObservable<ScoringSetModel> CurrentScoringSet { get; }
}
