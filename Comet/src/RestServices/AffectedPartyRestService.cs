/*
 * Read-only client for two affected-party lists under the "affectedparty" route, each forwarding
 * to IRestService.GetAllAsync. Errors are logged under the method name and reported as null.
 */
using Comet.Model.Models.AffectedParty;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Read-only client for affected parties; null on failure.
/// </summary>
public class AffectedPartyRestService(
	IRestService restService,
	ILogger<AffectedPartyRestService> logger)
	: RestServiceBase(logger),
		IAffectedPartyRestService,
		ITransientService
{
	private readonly IRestService restService = restService;

	public async Task<List<AffectedPartyModel>> GetAffectedPartiesAsync()
	{
		try
		{
			return await restService.GetAllAsync<AffectedPartyModel>("affectedparty");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAffectedPartiesAsync));
			return null;
		}
	}

	public async Task<List<AffectedPartyModel>> GetFteReportableAffectedPartiesAsync()
	{
		try
		{
			// Same element type as the full list. The "/ftereportable" suffix selects the subset;
			// nothing is filtered in this class.
			return await restService.GetAllAsync<AffectedPartyModel>("affectedparty/ftereportable");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetFteReportableAffectedPartiesAsync));
			return null;
		}
	}
}
