/*
 * Loads notepad root maps for an investigation or audit, both identified by one Guid.
 */
using Comet.Model.NotepadRootMap;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Services.Interfaces;

public interface ICometNotepadUiService : IUiService
{
    Task<List<NotepadRootMapModel>> LoadNotepadRootMaps(Guid investigationOrAuditId);
}
