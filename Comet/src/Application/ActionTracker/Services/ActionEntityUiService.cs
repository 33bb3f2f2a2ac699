/*
 * Caches action rows fetched over REST and publishes them through replay subjects, so late
 * subscribers immediately receive the most recent list or selected action. Adding or reopening an
 * action refetches the whole list and pushes it again. Status filtering works on the list held in
 * memory, so LoadActionEntities must have completed before filtering or clearing filters. The
 * remaining members forward user, update and attachment calls directly to REST services.
 */
using System.Net.Http;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Application.ActionTracker.Services.Interfaces;
using Comet.Model.Action;
using Comet.Model.Models.Action;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.Services.Intefaces;
using Comet.Services.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.ActionTracker.Services;

public class ActionEntityUiService(
    IActionEntityRestService actionEntityRestService,
    IActionAttachmentRestService actionAttachmentRestService,
    IUserRestService userRestService)
    : IActionEntityUiService, IUiService
{
    /// <summary>
    /// A buffer size of 1 replays only the latest list to each new subscriber.
    /// </summary>
    private readonly ReplaySubject<List<ActionTableRowModel>>
        currentActionEntitiesSubject = new(1);

    private List<ActionTableRowModel> currentActionEntities;

    private List<ActionTableRowModel> filteredActionEntities;

    private ReplaySubject<ActionModel> currentAction = new(1);

    public IObservable<List<ActionTableRowModel>> CurrentActionEntities => currentActionEntitiesSubject.AsObservable();

    public IObservable<ActionModel> CurrentAction => currentAction.AsObservable();

    public async Task AddActionEntity(ActionUpdateModel createModel)
    {
        await actionEntityRestService.PostAsync(createModel);
        await LoadActionEntities();
    }

    private async Task<List<ActionTableRowModel>> GetActionEntities()
    {
        return await actionEntityRestService.GetAllAsync();
    }

    public async Task LoadActionEntities()
    {
        currentActionEntities = await GetActionEntities();
        // Publishes the freshly fetched list, and the same reference is kept for filtering.
        currentActionEntitiesSubject.OnNext(currentActionEntities);
    }

    public async Task<List<UserModel>> GetUsers()
    {
        return await userRestService.GetAllAsync();
    }

    /// <summary>
    /// Returns the server's updated model and, unlike add and reopen, does not reload the cached
    /// list.
    /// </summary>
    public async Task<ActionModel> UpdateAction(ActionUpdateModel model)
    {
        return await actionEntityRestService.PutAsync(model.ActionEntityId, model);
    }

    public async Task ReOpenActionEntity(Guid id)
    {
        await actionEntityRestService.ReOpenAction(id);
        await LoadActionEntities();
    }

    public async Task LoadCurrentAction(Guid actionEntityId)
    {
        var currentActionEntity = await GetCurrentAction(actionEntityId);
        currentAction.OnNext(currentActionEntity);
    }
    /// <summary>
    /// Uses exact string comparison on StatusDescription, and throws if no list has been loaded yet
    /// because currentActionEntities is still null.
    /// </summary>
    public void FilterActionsByStatus(string statusDescription)
    {
        filteredActionEntities =
            currentActionEntities.Where(x => x.StatusDescription == statusDescription)
                .ToList();
    }

    /// <summary>
    /// Returns null until a filter or ClearActionFilters has run.
    /// </summary>
    public List<ActionTableRowModel> GetFilteredActions()
    {
        return filteredActionEntities;
    }

    public void ClearActionFilters()
    {
        // Shares the cached list's reference rather than copying it.
        filteredActionEntities = currentActionEntities;
    }


    public async Task<ActionAttachmentModel> UploadAttachment(Guid id, MultipartFormDataContent data)
    {
        return await actionAttachmentRestService.UploadFile(id, data);
    }

    public async Task<List<ActionAttachmentModel>> GetAttachments(Guid id)
    {
        return await actionAttachmentRestService.GetByAction(id);
    }

    public async Task DeleteAttachment(Guid id)
    {
        await actionAttachmentRestService.DeleteAsync(id);
    }

    public async Task<byte[]> DownloadAttachment(Guid id)
    {
        return await actionAttachmentRestService.DownloadFileByte(id);
    }

    private async Task<ActionModel> GetCurrentAction(Guid actionEntityId)
    {
        return await actionEntityRestService.GetByIdAsync(actionEntityId);
    }
}
