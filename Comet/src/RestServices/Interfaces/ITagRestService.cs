/*
 * Asynchronous contract for tags, with list, fetch, create, update and delete calls.
 */
using Comet.Model.Tag;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface ITagRestService : ITransientService
    {
        Task<List<TagModel>> GetAllAsync();
        /// <summary>
        /// Fetch and update use TagUpdateModel, while listing and creating return TagModel.
        /// </summary>
        Task<TagUpdateModel> GetByIdAsync(Guid id);
        Task<TagModel> PostAsync(TagUpdateModel model);
        Task<TagUpdateModel> PutAsync(Guid id, TagUpdateModel model);
        Task DeleteAsync(Guid id);
    }
}
