/*
 * Exposes action entities to the UI: one observable carries the table rows, another the single
 * action being viewed, and async methods load, create, update and reopen actions and manage their
 * attachments. The load methods return a bare Task, so their data has to reach callers through
 * other members, such as these observables. Filtering by status runs synchronously, apart from any
 * loading.
 */
using Comet.Model.Action;
using Comet.Model.Models.Action;
using Comet.Model.User;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Comet.Application.ActionTracker.Services.Interfaces
{
    public interface IActionEntityUiService : IUiService
    {
        IObservable<List<ActionTableRowModel>> CurrentActionEntities { get; }
        IObservable<ActionModel> CurrentAction { get; }

        Task AddActionEntity(ActionUpdateModel createModel);
        Task LoadActionEntities();
        Task<List<UserModel>> GetUsers();
        Task<ActionModel> UpdateAction(ActionUpdateModel model);
        Task ReOpenActionEntity(Guid id);
        Task LoadCurrentAction(Guid actionEntityId);
        Task<ActionAttachmentModel> UploadAttachment(Guid id, MultipartFormDataContent data);
        Task<List<ActionAttachmentModel>> GetAttachments(Guid id);
        Task DeleteAttachment(Guid id);
        Task<byte[]> DownloadAttachment(Guid id);
        void FilterActionsByStatus(string statusDescription);
        List<ActionTableRowModel> GetFilteredActions();
        void ClearActionFilters();
    }
}
