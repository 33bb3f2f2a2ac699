/*
 * Sends an AssuredStatisticsFilterModel to "assuredstatistics" as a POST body and reads the reply
 * as AssuredStatisticsDataModel. Any exception is logged under PostAsync, and the caller gets
 * null.
 */
using Comet.Model.Report;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Posts the Assured statistics filter and returns the figures; null on failure.
/// </summary>
public class AssuredStatisticsFilterRestService(
	IRestService restService,
	ILogger<AssuredStatisticsFilterRestService> logger)
	: RestServiceBase(logger),
		IAssuredStatisticsFilterRestService,
		ITransientService
{
	private readonly IRestService restService = restService;

	public async Task<AssuredStatisticsDataModel> PostAsync(AssuredStatisticsFilterModel model)
	{
		try
		{
			return await restService.PostAsync<AssuredStatisticsDataModel>("assuredstatistics", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}
}
