/*
 * Declares a single asynchronous call that returns release notes as a list of ReleaseNoteModel.
 */
using Comet.Model.Models.ReleaseNote;
using Comet.Shared.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IReleaseNotesRestService : ITransientService
    {
        Task<List<ReleaseNoteModel>> GetAllReleaseNotesAsync();
    }
}
