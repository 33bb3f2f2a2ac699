/*
 * Forwards audit team member requests to the shared IRestService under the "auditteammember"
 * route. Each method builds its route from the url field, awaits the call and catches every
 * exception, passing it to LogException with its own method name. After a failure, value-returning
 * methods give null and the others just complete, so callers must null-check results and cannot
 * tell a failed call from an empty reply. Creating and updating a team post a list of user ids
 * keyed by an audit id, not member models.
 */
using Comet.Model.Models.AuditTeamMember;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class AuditTeamMemberRestService(
	IRestService restService,
	ILogger<AuditTeamMemberRestService> logger)
	: RestServiceBase(logger),
		IAuditTeamMemberRestService,
		ITransientService
{
	private readonly IRestService restService = restService;
	/// <summary>
	/// Base route that every method extends; for an id X, GetByIdAsync requests
	/// "auditteammember/X".
	/// </summary>
	private string url = "auditteammember";

	public async Task DeleteAsync(
		Guid id)
	{
		try
		{
			await restService.DeleteAsync(url, id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
		}
	}

	public async Task<List<AuditTeamMemberModel>> GetAllAsync()
	{
		try
		{
			return await restService.GetAllAsync<AuditTeamMemberModel>(url);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAllAsync));
			return null;
		}
	}

	public async Task<AuditTeamMemberModel> GetByIdAsync(
		Guid id)
	{
		try
		{
			return await restService.GetByIdAsync<AuditTeamMemberModel>($"{url}/{id}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByIdAsync));
			return null;
		}
	}

	public async Task CreateAuditTeamAsync(
		Guid auditId,
		List<Guid> auditTeamUserIds)
	{
		try
		{
			// The user id list is the request body and the audit id goes in the path, so audit A
			// posts to "auditteammember/A".
			await restService.PostAsync<List<AuditTeamMemberModel>>($"{url}/{auditId}", auditTeamUserIds);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(CreateAuditTeamAsync));
		}
	}

	public async Task<AuditTeamMemberModel> PutAsync(
		Guid id,
		AuditTeamMemberModel model)
	{
		try
		{
			model = await restService.PutAsync($"{url}/{id}", model);
			return model;
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PutAsync));
			return null;
		}
	}

	public async Task<List<AuditTeamMemberModel>> GetAuditTeamMemberByAuditIdAsync(Guid auditId)
	{
		try
		{
			// The base is inserted twice, so audit id A requests
			// "auditteammember/auditteammember/A"; changing url changes both segments.
			return await restService.GetAllAsync<AuditTeamMemberModel>($"{url}/{url}/{auditId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetAuditTeamMemberByAuditIdAsync));
			return null;
		}
	}
    public async Task UpdateAuditTeamAsync(
        Guid auditId,
        List<Guid> newAuditTeamUserIds)
    {
        try
        {
            // Update posts the full new set of user ids to "auditteammember/updateteam/{auditId}",
            // a different route from the one creation uses.
            await restService.PostAsync<List<AuditTeamMemberModel>>($"{url}/updateteam/{auditId}", newAuditTeamUserIds);
        }
        catch (Exception exception)
        {
            LogException(exception, nameof(UpdateAuditTeamAsync));
        }
    }
}
