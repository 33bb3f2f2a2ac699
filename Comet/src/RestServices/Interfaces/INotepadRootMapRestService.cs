/*
 * Asynchronous contract for notepad root maps, keyed by one id that may belong to either an
 * investigation or an audit.
 */
using Comet.Common.Enums;
using Comet.Model.NotepadRootMap;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface INotepadRootMapRestService : ITransientService
    {
        Task<List<NotepadRootMapModel>> GetAllAsync(Guid investigationOrAuditId);
        /// <summary>
        /// Filters by a CometTabIndex value in addition to the owning id.
        /// </summary>
        Task<List<NotepadRootMapModel>> GetByNavigationPosition(CometTabIndexEnum.CometTabIndex navPos, Guid investigationOrAuditId);
        /// <summary>
        /// Returns nested lists, with one inner list per group.
        /// </summary>
        Task<List<List<NotepadRootMapModel>>> GetCategorisedNotepadRootMaps(Guid investigationOrAuditId);
    }
}
