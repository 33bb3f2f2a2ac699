/*
 * Keeps audit finding types in two replay subjects: one for the full list and one for a single
 * type loaded for editing. Creating, updating or deleting a type reloads the full list. The
 * single-type subject changes only through LoadFindingType.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Model.AuditFindingType;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class AuditFindingTypeUiService : IAuditFindingTypeUiService, IUiService
{
  private readonly IAuditFindingTypeRestService auditFindingTypeRestService;
  private readonly ReplaySubject<List<AuditFindingTypeModel>> auditFindingTypesSubject = new(1);
  /// <summary>
  /// Holds the last type fetched by id, so an edit view that subscribes after the load still gets
  /// it.
  /// </summary>
  private readonly ReplaySubject<AuditFindingTypeUpdateModel> auditFindingTypeSubject = new(1);

  public AuditFindingTypeUiService(IAuditFindingTypeRestService auditFindingTypeRestService)
  {
    this.auditFindingTypeRestService = auditFindingTypeRestService;
  }

  public IObservable<List<AuditFindingTypeModel>> FindingTypes => auditFindingTypesSubject.AsObservable();
  public IObservable<AuditFindingTypeUpdateModel> FindingType => auditFindingTypeSubject.AsObservable();

  public async Task LoadAllFindingTypes()
  {
    var findingTypes = await auditFindingTypeRestService.GetAllAsync();
    auditFindingTypesSubject.OnNext(findingTypes);
  }
    
  public async Task LoadFindingType(Guid auditFindingTypeId)
  {
    var findingType = await auditFindingTypeRestService.GetByIdAsync(auditFindingTypeId);
    auditFindingTypeSubject.OnNext(findingType);
  }

  public async Task<AuditFindingTypeModel> AddFindingType(AuditFindingTypeUpdateModel findingType)
  {
    var response = await auditFindingTypeRestService.PostAsync(findingType);
    // A null response is passed back to the caller without reloading, so the published list stays
    // as it was.
    if (response != null)
    {
      await LoadAllFindingTypes();
    }

    return response;
  }

  public async Task<AuditFindingTypeUpdateModel> UpdateFindingType(Guid auditFindingTypeId,
    AuditFindingTypeUpdateModel findingType)
  {
    var response = await auditFindingTypeRestService.PutAsync(auditFindingTypeId, findingType);
    if (response != null)
    {
      // After an update, only the list is reloaded. A FindingType subscriber keeps the earlier
      // copy until LoadFindingType is called again.
      await LoadAllFindingTypes();
    }

    return response;
  }

  public async Task DeleteFindingType(Guid auditFindingTypeId)
  {
    await auditFindingTypeRestService.DeleteAsync(auditFindingTypeId);
    // Deletion reloads unconditionally, since DeleteAsync returns nothing to check.
    await LoadAllFindingTypes();
  }
}
