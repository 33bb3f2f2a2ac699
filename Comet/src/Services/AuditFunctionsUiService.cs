/*
 * Publishes the full list of audit functions through a replay subject and refetches it after every
 * create, update or delete. Fetching a single function by id returns it directly without touching
 * the subject.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Model.AuditFunction;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class AuditFunctionsUiService : IAuditFunctionsUiService, IUiService
{
  private readonly IAuditFunctionRestService auditFunctionRestService;
  private readonly ReplaySubject<IEnumerable<AuditFunctionModel>> auditFunctionsSubject = new(1);
    
  public AuditFunctionsUiService(IAuditFunctionRestService auditFunctionRestService)
  {
    this.auditFunctionRestService = auditFunctionRestService;
  }


  public IObservable<IEnumerable<AuditFunctionModel>> AuditFunctions => auditFunctionsSubject.AsObservable();
    
  public async Task LoadAuditFunctionsAsync()
  {
    // Emits whatever collection the REST service returns, as is. If the request throws, nothing is
    // emitted.
    auditFunctionsSubject.OnNext(await auditFunctionRestService.GetAllAsync());
  }

  public async Task<AuditFunctionUpdateModel> GetAuditFunctionById(Guid auditFunctionId)
  {
    return await auditFunctionRestService.GetByIdAsync(auditFunctionId);
  }
    

  public async Task CreateAuditFunctionAsync(AuditFunctionUpdateModel createModel)
  {
    await auditFunctionRestService.PostAsync(createModel);
    // Awaiting the POST first ensures the reload sees the new function.
    await LoadAuditFunctionsAsync();
  }

  public async Task UpdateAuditFunctionAsync(Guid AuditfucntionId,AuditFunctionUpdateModel updateModel)
  {
    await auditFunctionRestService.PutAsync(AuditfucntionId,updateModel);
    await LoadAuditFunctionsAsync();
  }

  public async Task DeleteAuditfunctionAsync(Guid auditFunctionId)
  {
    await auditFunctionRestService.DeleteAsync(auditFunctionId);
    await LoadAuditFunctionsAsync();
  }
    
    
}
