/*
 * Handles notes on an audit finding: all of a finding's notes as a list, one note picked by
 * finding and code, and create, update and delete of a single note. All routes hang off
 * "auditfindingnote". Every failure is logged by method name and returned as null, or nothing for
 * delete.
 */
using Comet.Model.AuditFindingNote;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

/// <summary>
/// Client for the notes of an audit finding. Failures are logged and reach callers as null, or
/// nothing for delete.
/// </summary>
public class AuditFindingNoteRestService(
	IRestService restService,
	ILogger<AuditFindingNoteRestService> logger)
	: RestServiceBase(logger),
		IAuditFindingNoteRestService,
		ITransientService
{
	private readonly IRestService restService = restService;

	public async Task DeleteAsync(Guid id)
	{
		try
		{
			await restService.DeleteAsync("auditfindingnote", id);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(DeleteAsync));
		}
	}

	public async Task<AuditFindingNoteModel> GetByFindingAndCode(Guid findingId, string code)
	{
		try
		{
			// Uri.EscapeDataString keeps the code inside one path segment; "/" becomes %2F and a
			// space becomes %20. A null code throws ArgumentNullException inside the try and so
			// ends as a logged null.
			return await restService.GetAsync<AuditFindingNoteModel>($"auditfindingnote/finding/{findingId}/code/{Uri.EscapeDataString(code)}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByFindingAndCode));
			return null;
		}
	}

	public async Task<AuditFindingNoteModel> PostAsync(AuditFindingNoteUpdateModel model)
	{
		try
		{
			return await restService.PostAsync<AuditFindingNoteModel>("auditfindingnote", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PostAsync));
			return null;
		}
	}

	public async Task<AuditFindingNoteModel> PutAsync(Guid id, AuditFindingNoteUpdateModel model)
	{
		try
		{
			// Sends the update model to the note's own id path and reads the reply back as
			// AuditFindingNoteModel.
			return await restService.PutAsync<AuditFindingNoteModel>($"auditfindingnote/{id}", model);
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(PutAsync));
			return null;
		}
	}

	public async Task<List<AuditFindingNoteModel>> GetByFinding(Guid findingId)
	{
		try
		{
			return await restService.GetAllAsync<AuditFindingNoteModel>($"auditfindingnote/finding/{findingId}");
		}
		catch (Exception exception)
		{
			LogException(exception, nameof(GetByFinding));
			return null;
		}
	}
}
