/*
 * Keeps the list of audit types in a replay stream holding one latest value; LoadAssuranceTypes
 * fills it, and create, update and delete each call the server and then reload the full list so
 * subscribers see the change. Single lookups go straight to the REST service without touching the
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Model.AuditType;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;
public class AuditTypeUiService(IAuditTypeRestService auditTypeRestService) : IAuditTypeUiService, IUiService
{
	private readonly IAuditTypeRestService auditTypeRestService = auditTypeRestService;

	private ReplaySubject<List<AuditTypeModel>> assuranceTypesSubject = new(1);

	public IObservable<List<AuditTypeModel>> AssuranceTypes => assuranceTypesSubject.AsObservable();

	public async Task LoadAssuranceTypes()
	{
		assuranceTypesSubject.OnNext(await auditTypeRestService.GetAllForDashboard());
	}

	public async Task<AuditTypeModel> GetAssuranceType(Guid assuranceTypeId)
	{
		return await auditTypeRestService.GetForDashboard(assuranceTypeId);
	}

	public async Task CreateAssuranceType(AuditTypeModel createModel)
	{
		await auditTypeRestService.PostAsync(createModel);
		// The reload runs only after the POST completes; if the POST throws, the stream keeps its
		// old list.
		await LoadAssuranceTypes();
	}

	public async Task UpdateAuditType(Guid auditTypeId, AuditTypeModel updateModel)
	{
		await auditTypeRestService.PutAsync(auditTypeId, updateModel);
		await LoadAssuranceTypes();
	}

	public async Task DeleteAuditType(Guid auditTypeId)
	{
		await auditTypeRestService.DeleteAsync(auditTypeId);
		await LoadAssuranceTypes();
	}
}
