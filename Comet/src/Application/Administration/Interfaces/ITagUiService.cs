/*
 * Publishes tags through an observable list, with async methods that load them and create, read,
 * update or delete one tag by Guid. TagUpdateModel carries the edits.
 */
using Comet.Model.Tag;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Application.Administration.Interfaces
{
    public interface ITagUiService : IUiService
    {
        IObservable<List<TagModel>> Tags { get; }

        Task LoadTags();
        Task CreateTag(TagUpdateModel tag);
        Task UpdateTag(Guid tagId, TagUpdateModel tag);
        Task<TagUpdateModel> GetTagById(Guid tagId);
        Task DeleteTag(Guid tagId);
    }
}
