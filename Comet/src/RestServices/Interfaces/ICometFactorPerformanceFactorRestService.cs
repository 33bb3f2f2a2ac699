/*
 * Declares calls for CometFactorPerformanceFactor records. Create and update take separate models,
 * and a single record is looked up by the cfId and pifId pair.
 */
using Comet.Model.CometFactorPerformanceFactor;

namespace Comet.RestServices.Interfaces;

public interface ICometFactorPerformanceFactorRestService
{
    Task DeleteAsync(Guid id);
    Task<CometFactorPerformanceFactorModel> GetByCfAndPifIds(Guid cfId, Guid pifId);
    Task<CometFactorPerformanceFactorModel> PostAsync(CometFactorPerformanceFactorCreateModel model);
    Task<CometFactorPerformanceFactorModel> PutAsync(Guid id, CometFactorPerformanceFactorUpdateModel model);
}
