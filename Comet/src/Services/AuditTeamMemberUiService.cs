/*
 * Thin UI-side wrapper that forwards audit team requests to the REST service; create and update
 * send the whole list of user ids for an audit.
 */
using System;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Model.Models.AuditTeamMember;
using Comet.Shared.Abstractions;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Comet.Services;

public class AuditTeamMemberUiService(IAuditTeamMemberRestService auditTeamRestService) : IAuditTeamMemberUiService, IUiService
{
	private readonly IAuditTeamMemberRestService auditTeamRestService = auditTeamRestService;

	public async Task CreateAuditTeam(Guid auditId, List<Guid> AuditTeamUserIds)
	{
		await auditTeamRestService.CreateAuditTeamAsync(auditId, AuditTeamUserIds);
	}

	public async Task UpdateAuditTeam(Guid auditId, List<Guid> newAuditTeamUserIds)
	{
		await auditTeamRestService.UpdateAuditTeamAsync(auditId, newAuditTeamUserIds);
	}

	public async Task<List<AuditTeamMemberModel>> GetTeamByAuditId(Guid auditId)
	{
		return await auditTeamRestService.GetAuditTeamMemberByAuditIdAsync(auditId);
	}

	/// <summary>
	/// Fetches the full member records and keeps only each member's UserId, in the order returned.
	/// </summary>
	public async Task<List<Guid>> GetTeamMemberIds(Guid auditId)
	{
		var res = await auditTeamRestService.GetAuditTeamMemberByAuditIdAsync(auditId);
		return res.Select(x => x.UserId).ToList();
	}
}
