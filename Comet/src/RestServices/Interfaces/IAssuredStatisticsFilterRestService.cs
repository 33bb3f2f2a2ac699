/*
 * Declares a single call that posts a statistics filter and returns the resulting statistics data.
 */
using Comet.Model.Report;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAssuredStatisticsFilterRestService : ITransientService
{
   Task<AssuredStatisticsDataModel> PostAsync(AssuredStatisticsFilterModel model);
}
