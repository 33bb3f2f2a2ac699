/*
 * Declares audit finding note calls. A note is fetched singly by finding id plus a string code, or
 * as a list for a finding.
 */
using Comet.Model.AuditFindingNote;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces;

public interface IAuditFindingNoteRestService : ITransientService
{
   Task DeleteAsync(Guid id);
   Task<AuditFindingNoteModel> GetByFindingAndCode(Guid findingId, string code);
   Task<AuditFindingNoteModel> PostAsync(AuditFindingNoteUpdateModel model);
   Task<AuditFindingNoteModel> PutAsync(Guid id, AuditFindingNoteUpdateModel model);
   Task<List<AuditFindingNoteModel>> GetByFinding(Guid findingId);
}
