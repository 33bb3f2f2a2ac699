/*
 * Passes release note requests straight to the REST service with no caching or stream, so each
 * call makes a fresh fetch.
 */
using Comet.Model.Models.ReleaseNote;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class ReleaseNotesUiService : IReleaseNotesUiService, IUiService
{
    private readonly IReleaseNotesRestService releaseNoteRestService;
    public ReleaseNotesUiService(IReleaseNotesRestService releaseNoteRestService)
    {
        this.releaseNoteRestService = releaseNoteRestService;
    }

    public async Task<List<ReleaseNoteModel>> GetAllReleaseNotesAsync()
    {
        return await releaseNoteRestService.GetAllReleaseNotesAsync();
    }
}
