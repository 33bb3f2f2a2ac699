/*
 * Wraps the location REST service for the UI: the add, update, fetch and reparent methods forward
 * their arguments unchanged and return its tasks, while BuildTree turns a flat location list into
 * tree nodes linked by ParentLocationId and also reports which location ids are archived.
 */
using Comet.Model.Location;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.Services {

  /// <summary>
  /// Exposes locations for consumption.
  /// </summary>
  public class LocationUiService : ILocationUiService, IScopedService, IUiService {
    private readonly ILocationRestService locationRestService;

    public LocationUiService(ILocationRestService locationRestService) {
      this.locationRestService = locationRestService;
    }

    public Task AddLocation(LocationUpdateModel newLocation) => locationRestService.PostAsync(newLocation);

    public Task<List<LocationModel>> GetAllAsync(bool includeArchived)
      => locationRestService.GetAllAsync(includeArchived);

    public Task UpdateLocation(Guid locationId, LocationUpdateModel updatedLocation)
      => locationRestService.PutAsync(locationId, updatedLocation);

    public Task<LocationModel> GetByIdAsync(Guid locationId) => locationRestService.GetByIdAsync(locationId);

    public Task ChangeLocationParent(Guid locationId, Guid? parentLocationId) =>
      locationRestService.ChangeLocationParent(locationId, parentLocationId);

    /// <summary>
    /// Build a list of tree nodes from a list of locations.
    /// </summary>
    public List<LocationTreeModel> BuildTree(IEnumerable<LocationModel>? locations, out HashSet<Guid> archivedLocationIds) {
      // Assigned before the null check so the out set is an empty set, not unassigned, when no
      // locations are given.
      archivedLocationIds = new HashSet<Guid>();

      if (locations == null) return new List<LocationTreeModel>();

      var locationTreeModels = new List<LocationTreeModel>();
      var parentIds = new HashSet<Guid>();
      foreach (var location in locations) {
        // HasChildren here only sees parents named by entries processed earlier, so the second
        // loop below corrects it; archived names gain an " (Archived)" suffix for display.
        locationTreeModels.Add(new LocationTreeModel {
          LocationId = location.LocationId,
          ParentLocationId = location.ParentLocationId,
          Name = location.IsArchived ? $"{location.Name} (Archived)" : location.Name,
          IsArchived = location.IsArchived,
          HasChildren = parentIds.Contains(location.LocationId),
        });

        if (location.ParentLocationId.HasValue) {
          parentIds.Add(location.ParentLocationId.Value);
        }

        if (location.IsArchived) {
          archivedLocationIds.Add(location.LocationId);
        }
      }

      // Recomputed once every parent id is known: with parent P listed before its child C, P
      // starts as false in the first loop and becomes true here.
      foreach (var node in locationTreeModels) {
        node.HasChildren = parentIds.Contains(node.LocationId);
      }

      return locationTreeModels;
    }
  }
}
