/*
 * Keeps the tag list in one replayed stream. Every create, update or delete awaits its REST call
 * and then reloads the whole list, so subscribers always receive the server's list after a change.
 * Reading a single tag goes straight to the REST service and does not touch the stream.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Application.Administration.Interfaces;
using Comet.Model.Tag;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Administration.Services;

public class TagUiService : ITagUiService, IUiService
{
    private readonly ITagRestService tagRestService;

    /// <summary>
    /// With a buffer of one, a late subscriber gets the most recent list at once, or waits until
    /// LoadTags runs for the first time.
    /// </summary>
    private readonly ReplaySubject<List<TagModel>> tagSubject = new(1);

    public TagUiService(ITagRestService tagRestService)
    {
        this.tagRestService = tagRestService;
    }

    public IObservable<List<TagModel>> Tags => tagSubject.AsObservable();

    public async Task LoadTags()
    {
        var tags = await tagRestService.GetAllAsync();
        tagSubject.OnNext(tags);
    }

    public async Task CreateTag(TagUpdateModel tag)
    {
        await tagRestService.PostAsync(tag);
        // The reload runs only after the POST completes. If the POST throws, the stream keeps its
        // old list.
        await LoadTags();
    }

    public async Task UpdateTag(Guid tagId, TagUpdateModel tag)
    {
        await tagRestService.PutAsync(tagId, tag);
        await LoadTags();
    }

    public Task<TagUpdateModel> GetTagById(Guid tagId)
    {
        // Returns the edit model directly and does not publish to the Tags stream.
        return tagRestService.GetByIdAsync(tagId);
    }

    public async Task DeleteTag(Guid tagId)
    {
        await tagRestService.DeleteAsync(tagId);
        await LoadTags();
    }
}
