/*
 * Declares risk matrix severity operations for the UI: create and update from an update model,
 * moving one severity to a new order, delete by id, and reads of current or all severities. The
 * Load methods return no list; the lists are exposed through the two observable properties.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.RiskMatrixSeverity;

namespace Comet.Services.Interface;

public interface IRiskMatrixSeverityUiService
{
    Task CreateRiskMatrixSeverity(RiskMatrixSeverityUpdateModel updateModel);
    Task Reorder(Guid id, int order);
    Task UpdateRiskMatrixSeverity(Guid id, RiskMatrixSeverityUpdateModel updateModel);
    Task DeleteRiskMatrixSeverityAsync(Guid riskMatrixSeverityId);
    Task<List<RiskMatrixSeverityModel>> GetCurrentRiskMatrixSeverities();
    Task<List<RiskMatrixSeverityModel>> GetAll();
    Task LoadCurrentRiskMatrixSeveritiesAsync();
    Task LoadAllRiskMatrixSeveritiesAsync();
    IObservable<List<RiskMatrixSeverityModel>> AllRiskMatrixSeverities { get; }
    IObservable<List<RiskMatrixSeverityModel>> CurrentRiskMatrixSeverities { get; }
}
