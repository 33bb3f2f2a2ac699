/*
 * Contract for a UI service whose only member asynchronously returns release notes as a list.
 */
using System.Collections.Generic;
using Comet.Model.Models.ReleaseNote;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    public interface IReleaseNotesUiService : IUiService
    {
        Task<List<ReleaseNoteModel>> GetAllReleaseNotesAsync();
    }
}
