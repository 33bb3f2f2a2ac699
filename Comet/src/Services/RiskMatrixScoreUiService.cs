/*
 * Keeps an observable list of risk matrix scores for the UI, backed by a REST service. Create,
 * update and delete each wait for the server call, then refetch the whole list and push it to
 * subscribers. If a server call throws, the refetch is skipped. GetScoreAsync reads one score
 * directly and does not touch the stream.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Model.RiskMatrixScore;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class RiskMatrixScoreUiService : IRiskMatrixScoreUiService, IUiService
{
    private readonly IRiskMatrixScoreRestService riskMatrixScoreRestService;
    
    /// <summary>
    /// A buffer of one keeps only the latest list, so a late subscriber gets it at once. Nothing is
    /// emitted until the first refresh completes.
    /// </summary>
    private readonly ReplaySubject<List<RiskMatrixScoreModel>> scoresSubject = new (1);
    
    public RiskMatrixScoreUiService(IRiskMatrixScoreRestService riskMatrixScoreRestService)
    {
        this.riskMatrixScoreRestService = riskMatrixScoreRestService;
    }

    /// <summary>
    /// AsObservable hides the subject, so subscribers cannot push lists into it themselves.
    /// </summary>
    public IObservable<List<RiskMatrixScoreModel>> Scores => scoresSubject.AsObservable();

    public async Task RefreshScoresAsync()
    {
        var result = await riskMatrixScoreRestService.GetAllAsync();
        
        scoresSubject.OnNext(result);
    }

    public async Task CreateScoreAsync(RiskMatrixScoreUpdateModel model)
    {
        await riskMatrixScoreRestService.PostAsync(model);

        await RefreshScoresAsync();
    }

    public async Task DeleteScoreAsync(Guid scoreId)
    {
        await  riskMatrixScoreRestService.DeleteAsync(scoreId);
        
        await RefreshScoresAsync();
    }

    public async Task<RiskMatrixScoreModel> GetScoreAsync(Guid scoreId)
    {
        return await riskMatrixScoreRestService.GetScoreAsync(scoreId);
    }

    public async Task UpdateScoreAsync(Guid scoreId, RiskMatrixScoreUpdateModel model)
    {
        await  riskMatrixScoreRestService.PutAsync(scoreId, model);
        
        await RefreshScoresAsync();
    }
}
