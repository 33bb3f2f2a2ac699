/*
 * Loads audit reference files into one replay subject, filled either by audit template or by
 * audit. Both loaders write to the same subject, so the most recent load wins. Upload and delete
 * reload by template id, while link changes and downloads pass straight through without a reload.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

using System.Net.Http;

using Comet.Model.AuditReferenceFile;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class AuditReferenceFileUiService : IAuditReferenceFileUiService, IUiService
{
  private readonly IAuditReferenceFileRestService auditReferenceFileRestService;
  private readonly ReplaySubject<List<AuditReferenceFileModel>> referenceFilesSubject = new(1);
    
  public AuditReferenceFileUiService(IAuditReferenceFileRestService auditReferenceFileRestService)
  {
    this.auditReferenceFileRestService = auditReferenceFileRestService;
  }

  public IObservable<List<AuditReferenceFileModel>> ReferenceFiles => referenceFilesSubject.AsObservable();
    
    
  public async Task LoadRerferenceFilesByAuditTemplateId(Guid auditTemplateId)
  {
    // Replaces any list that was previously loaded by audit id.
    referenceFilesSubject.OnNext(await auditReferenceFileRestService.GetByAuditTemplate(auditTemplateId));
  }

  public async Task LoadReferenceFilesByAuditId(Guid auditId)
  {
    referenceFilesSubject.OnNext(await auditReferenceFileRestService.GetByAuditId(auditId));
  }

  public async Task UploadFile(Guid auditTemplateId, MultipartFormDataContent content)
  {
    // A null upload result skips the reload, so subscribers keep the old list.
    if (await auditReferenceFileRestService.UploadFile(auditTemplateId, content) is not null)
    {
      await LoadRerferenceFilesByAuditTemplateId(auditTemplateId);
    }

  }

  public async Task DeleteFile(Guid auditReferenceFileId, Guid auditTemplateId)
  {
    await auditReferenceFileRestService.DeleteAsync(auditReferenceFileId);
    // Reloads by template even when the current list came from LoadReferenceFilesByAuditId.
    await LoadRerferenceFilesByAuditTemplateId(auditTemplateId);
  }

  public async Task<byte[]> DownloadFileByte(Guid fileId)
  {
    var response =await auditReferenceFileRestService.DownloadFileByte(fileId);
    return response;
  }

  public bool ValidateLink(string link)
  {
    return Uri.IsWellFormedUriString(link, UriKind.Absolute);
  }

  public async Task AddLink(AuditReferenceFileModel model)
  {
    // Adding or deleting a link does not reload ReferenceFiles, so callers must reload if the view
    // should change.
    await auditReferenceFileRestService.AddLink(model);
  }

  public async Task DeleteLink(Guid id)
  {
    await auditReferenceFileRestService.DeleteLink(id);
  }
}
