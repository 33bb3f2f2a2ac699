/*
 * Caches the vendor list in a one-value replay stream for the UI; each create, update and delete
 * awaits the REST call and then refetches the whole list, while a single vendor is read directly
 * as its update model without changing the stream.
 */
using Comet.Model.AuditVendor;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services;
public class AuditVendorsUiService(IAuditVendorRestService auditVendorRestService) : IAuditVendorsUiService, IUiService
{
	private readonly IAuditVendorRestService auditVendorRestService = auditVendorRestService;
	/// <summary>
	/// The subject starts empty, so subscribers receive nothing until LoadAuditVendorsAsync first
	/// completes.
	/// </summary>
	private readonly ReplaySubject<IEnumerable<AuditVendorModel>> auditVendorsSubject = new(1);

	public IObservable<IEnumerable<AuditVendorModel>> AuditVendors => auditVendorsSubject.AsObservable();

	public async Task LoadAuditVendorsAsync()
	{
		auditVendorsSubject.OnNext(await auditVendorRestService.GetAllAsync());
	}

	public async Task CreateAuditVendorAsync(AuditVendorUpdateModel createModel)
	{
		await auditVendorRestService.PostAsync(createModel);
		await LoadAuditVendorsAsync();
	}

	public async Task<AuditVendorUpdateModel> GetAuditVendorAsync(Guid auditVendorId)
	{
		return await auditVendorRestService.GetByIdAsync(auditVendorId);
	}

	public async Task UpdateAuditVendorAsync(Guid auidtVendorId, AuditVendorUpdateModel updateModel)
	{
		await auditVendorRestService.PutAsync(auidtVendorId, updateModel);
		await LoadAuditVendorsAsync();
	}

	public async Task DeleteAuditVendorAsync(Guid auditVendorId)
	{
		await auditVendorRestService.DeleteAsync(auditVendorId);
		await LoadAuditVendorsAsync();
	}
}
