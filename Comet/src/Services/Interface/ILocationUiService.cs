using System.Collections.Generic;
using Comet.Model.Location;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for location administration and for building the location tree.
    /// </summary>
    public interface ILocationUiService : IUiService
    {
        /// <summary>
        /// Creates a new location via API to save it to database.
        /// </summary>
        /// <param name="newLocation">The LocationModel being used to populate the creation object.</param>
        /// <returns>A Task object.</returns>
        Task AddLocation(LocationUpdateModel newLocation);
        /// <summary>
        /// Gets all Locations via API and places them in Locations list.
        /// </summary>
        /// <returns>A Task object.</returns>
        Task<List<LocationModel>> GetAllAsync(bool includeArchived);
        /// <summary>
        /// Makes the correct API call to update a given location.
        /// </summary>
        /// <param name="locationId">The Guid matching the location being updated.</param>
        /// <param name="updatedLocation">A LocationModel with the updated propertries.</param>
        /// <returns>A Task object.</returns>
        Task UpdateLocation(Guid locationId, LocationUpdateModel updatedLocation);
        /// <summary>
        /// Gets a single location by Id from the backend
        /// </summary>
        /// <param name="locationId"></param>
        /// <returns></returns>
        Task<LocationModel> GetByIdAsync(Guid locationId);
        /// <summary>
        /// Updates the parent location of the specified location
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="parentLocationId"></param>
        /// <returns></returns>
        Task ChangeLocationParent(Guid locationId, Guid? parentLocationId);

        /// <summary>
        /// Builds a tree of locations in form of LocationTreeModels.
        /// </summary>
        /// <param name="locations"></param>
        /// <returns>A list of LocationTreeModels representing the tree.</returns>
        List<LocationTreeModel> BuildTree(IEnumerable<LocationModel> locations, out HashSet<Guid> archivedLocationIds);
    }
}
