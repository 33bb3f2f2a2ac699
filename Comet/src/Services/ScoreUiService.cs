/*
 * Wraps the score REST service: LoadScoreByIdAsync caches one score in a replay subject for Score
 * subscribers, while add, update, reorder and delete pass straight through and leave that cached
 * score unchanged until the next load.
 */
using Comet.Model.ScoringSet;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services;

public class ScoreUiService: IScoreUiService, IUiService
{
    private readonly IScoreRestService scoreRestService;

    public ScoreUiService(IScoreRestService scoreRestService)
    {
        this.scoreRestService = scoreRestService;
    }

    /// <summary>
    /// Buffer size 1 replays only the last loaded score to new subscribers.
    /// </summary>
    private readonly ReplaySubject<ScoreModel> scoreSubject = new(1);
    public IObservable<ScoreModel> Score => scoreSubject.AsObservable();

    public async Task LoadScoreByIdAsync(Guid scoreId)
    {
        var scores = await scoreRestService.GetByIdAsync(scoreId);
        scoreSubject.OnNext(scores);
    }

    public async Task<ScoringSetModel> AddScoreAsync(ScoreModel score)
    {
        // Posting a score returns the scoring set model the REST service gives back, not the
        // score.
        return await scoreRestService.PostAsync(score);
    }

    public async Task<ScoreModel> UpdateScoreAsync(Guid scoreId, ScoreModel score)
    {
        return await scoreRestService.PutAsync(scoreId, score);
    }

    public async Task UpdateOrderAsync(List<ScoreModel> scores)
    {
        await scoreRestService.UpdateOrder(scores);
    }

    public async Task DeleteScoreFromScoringSetAsync(Guid scoreId)
    {
        await scoreRestService.DeleteScore(scoreId);
    }
}
