/*
 * Keeps two observable streams of risk matrix severities for the UI: one for all severities and
 * one for the current ones. Each stream is a replay subject with a buffer of one. Create, update
 * and delete call the server and then reload only the current stream. The all stream changes only
 * when LoadAllRiskMatrixSeveritiesAsync runs, so it can lag behind edits. Reorder publishes the
 * list the server returns instead of fetching again.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Model.RiskMatrixSeverity;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class RiskMatrixSeverityUiService : IRiskMatrixSeverityUiService, IUiService
{
    private readonly IRiskMatrixSeverityRestService riskMatrixSeverityRestService;

    /// <summary>
    /// Fed only by LoadAllRiskMatrixSeveritiesAsync. No mutating method in this class refreshes it.
    /// </summary>
    private readonly ReplaySubject<List<RiskMatrixSeverityModel>> allRiskMatrixSeverities = new (1);
    private readonly ReplaySubject<List<RiskMatrixSeverityModel>> currentRiskMatrixSeverities = new (1);
    public RiskMatrixSeverityUiService(IRiskMatrixSeverityRestService riskMatrixSeverityRestService)
    {
        this.riskMatrixSeverityRestService = riskMatrixSeverityRestService;
    }

    public IObservable<List<RiskMatrixSeverityModel>> AllRiskMatrixSeverities => allRiskMatrixSeverities.AsObservable();
    public IObservable<List<RiskMatrixSeverityModel>> CurrentRiskMatrixSeverities => currentRiskMatrixSeverities.AsObservable();
    
    public async Task CreateRiskMatrixSeverity(RiskMatrixSeverityUpdateModel updateModel)
    {
        await riskMatrixSeverityRestService.CreateRiskMatrixSeverityAsync(updateModel);
        await LoadCurrentRiskMatrixSeveritiesAsync();
    }

    /// <summary>
    /// The reorder call already returns a list, so that list goes straight to the current stream
    /// with no second fetch. The all stream is left unchanged.
    /// </summary>
    public async Task Reorder(Guid id, int order)
    {
        var result = await riskMatrixSeverityRestService.Reorder(id, order);
        
        currentRiskMatrixSeverities.OnNext(result);
    }

    public async Task UpdateRiskMatrixSeverity(Guid id, RiskMatrixSeverityUpdateModel updateModel)
    {
        await riskMatrixSeverityRestService.UpdateRiskMatrixSeverityAsync(id, updateModel);
        await LoadCurrentRiskMatrixSeveritiesAsync();
    }

    public async Task DeleteRiskMatrixSeverityAsync(Guid riskMatrixSeverityId)
    {
        await riskMatrixSeverityRestService.DeleteAsync(riskMatrixSeverityId);
        await LoadCurrentRiskMatrixSeveritiesAsync();
    }

    /// <summary>
    /// Fetches without publishing. LoadCurrentRiskMatrixSeveritiesAsync wraps this call and also
    /// pushes the result.
    /// </summary>
    public async Task<List<RiskMatrixSeverityModel>> GetCurrentRiskMatrixSeverities()
    {
        return await riskMatrixSeverityRestService.GetAllCurrent();
    }

    public async Task<List<RiskMatrixSeverityModel>> GetAll()
    {
        return await riskMatrixSeverityRestService.GetAll();
    }


    /// <summary>
    /// If the fetch throws, nothing is pushed and subscribers keep the previous list.
    /// </summary>
    public async Task LoadCurrentRiskMatrixSeveritiesAsync()
    {
        var result = await GetCurrentRiskMatrixSeverities();
        
        currentRiskMatrixSeverities.OnNext(result);
    }
    public async Task LoadAllRiskMatrixSeveritiesAsync()
    {
        var result = await GetAll();
        
        allRiskMatrixSeverities.OnNext(result);
    }
    
}
