/*
 * Asynchronous contract for locations, covering reads, writes, deletion, archiving, re-parenting
 * and a list for a modal.
 */
using Comet.Model.Location;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface ILocationRestService : ITransientService
    {
        /// <summary>
        /// includeArchived defaults to true, so a call with no argument asks for archived locations
        /// as well.
        /// </summary>
        Task<List<LocationModel>> GetAllAsync(bool includeArchived = true);
        Task<LocationModel> GetByIdAsync(Guid id);
        Task<LocationModel> PostAsync(LocationUpdateModel model);
        Task<LocationUpdateModel> PutAsync(Guid id, LocationUpdateModel model);
        Task DeleteAsync(Guid locationId);
        Task ArchiveAsync(Guid locationId);
        /// <summary>
        /// parentLocationId is nullable, so callers may pass null, and the updated location model
        /// comes back.
        /// </summary>
        Task<LocationModel> ChangeLocationParent(Guid locationId, Guid? parentLocationId);
        Task<List<LocationModel>> GetLocationsForModal(Guid assignLocationId);
    }
}
