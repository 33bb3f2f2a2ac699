/*
 * Wraps the audit criteria REST service for the UI and keeps the full criteria list in a replay
 * subject. Create, update and delete each refetch that list, so subscribers to AuditCriterias see
 * the change. The per-audit selection calls go straight to the REST service and leave the list
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

using Comet.Model.AuditCriteria;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class AuditCriteriaUiService : IAuditCriteriaUiService, IUiService
{
  private IAuditCriteriaRestService auditCriteriaRestService;
  /// <summary>
  /// Public, so code outside the class can also push lists into it. Only the latest list is
  /// replayed to new subscribers.
  /// </summary>
  public readonly ReplaySubject<List<AuditCriteriaModel>> auditCriteriasSubject = new(1);

  public AuditCriteriaUiService(IAuditCriteriaRestService auditCriteriaRestService)
  {
    this.auditCriteriaRestService = auditCriteriaRestService;
  }

  public IObservable<List<AuditCriteriaModel>> AuditCriterias => auditCriteriasSubject.AsObservable();

  public async Task DeleteAuditCriteriaAsync(Guid id)
  {
    await auditCriteriaRestService.DeleteAsync(id);
    // The refetch runs only after the delete completes. If the delete throws, the published list
    // is not refreshed.
    await RefreshAuditCriteriasAsync();
  }

  public async Task<AuditCriteriaUpdateModel> GetAuditCriteriaAsync(Guid id)
    => await auditCriteriaRestService.GetByIdAsync(id);

  public async Task PostAuditCriteriaAsync(AuditCriteriaUpdateModel model)
  {
    await auditCriteriaRestService.PostAsync(model);
    await RefreshAuditCriteriasAsync();
  }

  public async Task RefreshAuditCriteriasAsync()
  {
    var auditCriterias = await auditCriteriaRestService.GetAllAsync();
    auditCriteriasSubject.OnNext(auditCriterias);
  }

  public async Task UpdateAuditCriteriaAsync(Guid id, AuditCriteriaUpdateModel model)
  {
    await auditCriteriaRestService.PutAsync(id, model);
    await RefreshAuditCriteriasAsync();
  }
  public async Task<List<Guid>> GetAuditCriteriaIds(Guid auditId)
  {
    var selectedValues = await auditCriteriaRestService.GetAuditCriteriaByAuditIdAsync(auditId);
    // Reduces the audit's selected criteria to their ids, keeping the server's order.
    return selectedValues.Select(x => x.AuditCriteriaId).ToList();
  }

  public async Task CreateSelectedAuditCriteriaAsync(Guid auditId, List<Guid> selectedAuditCriteriaIds)
  {
    // Unlike the single-criterion methods, the two selection methods below do not refresh
    // AuditCriterias.
    await auditCriteriaRestService.CreateSelectedAuditCriteriaAsync(auditId, selectedAuditCriteriaIds);
  }
  public async Task UpdateSelectedAuditCriteriaAsync(Guid auditId, List<Guid> selectedAuditCriteriaIds)
  {
    await auditCriteriaRestService.UpdateSelectedAuditCriteriaAsync(auditId, selectedAuditCriteriaIds);
  }
}
