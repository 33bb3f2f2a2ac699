/*
 * Declares investigation hazard calls. UpdateInvestigationHazards takes an id together with a list
 * of hazard ids and returns the resulting list.
 */
using Comet.Model.InvestigationHazard;

namespace Comet.RestServices.Interfaces;

public interface IInvestigationHazardRestService
{
    Task DeleteAsync(Guid id);
    Task<List<InvestigationHazardModel>> GetAllByInvestigationIdAsync(Guid id);
    Task<InvestigationHazardModel> PostAsync(InvestigationHazardUpdateModel model);
    Task<List<InvestigationHazardModel>> UpdateInvestigationHazards(Guid id, List<Guid> hazardIds);
}
