/*
 * Client for the "location" REST routes: listing, reading, creating, updating, changing a
 * location's parent, archiving or deleting through tree routes, and fetching the locations for a
 * modal. Every call goes through the injected IRestService. Exceptions are logged through the base
 * class and swallowed, and methods that return data yield null on failure. ArchiveAsync and
 * DeleteAsync return no result, so a failure in either shows up only in the log.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.Location;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    public class LocationRestService : RestServiceBase, ILocationRestService, ITransientService
    {
        private readonly IRestService restService;

        public LocationRestService(IRestService restService, ILogger<LocationRestService> logger)
            : base(logger) => this.restService = restService;

        public async Task ArchiveAsync(Guid locationId)
        {
            try
            {
                // The POST carries no body, so the location id in the route is all the server
                // receives. The typed response is discarded.
                await this.restService.PostAsync<LocationTreeModel>($"location/archivelocationtree/{locationId}", null);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
            }
        }

        public async Task<LocationModel> ChangeLocationParent(System.Guid locationId, System.Nullable<System.Guid> parentLocationId)
        {
            try
            {
                // The body carries the new ParentLocationId, which may be null, along with a fixed
                // Name string. The server's reply is returned as a LocationModel.
                return await restService.PutAsync<LocationModel>($"location/changeparent/{locationId}", new LocationUpdateModel() { ParentLocationId = parentLocationId, Name = "(null)" });
            }
            catch (System.Exception e)
            {
                LogException(e);
                return null;
            }
        }

        public async Task DeleteAsync(System.Guid locationId)
        {
            try
            {
                // Same shape as ArchiveAsync but against the delete-tree route: an empty POST body
                // and a discarded response.
                await this.restService.PostAsync<LocationTreeModel>($"location/deletelocationtree/{locationId}", null);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
            }
        }
        public async Task<List<LocationModel>> GetAllAsync(bool includeArchived = true)
        {
            try
            {
                // C# formats the bool as "True" or "False". For example, includeArchived = false
                // requests location?includeArchived=False. The default of true asks for archived
                // locations as well.
                return await this.restService.GetAllAsync<LocationModel>($"location?includeArchived={includeArchived}");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }
        public async Task<LocationModel> GetByIdAsync(System.Guid id)
        {
            try
            {
                return await this.restService.GetByIdAsync<LocationModel>($"location/{id}");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<LocationModel> PostAsync(LocationUpdateModel model)
        {
            try
            {
                return await this.restService.PostAsync<LocationModel, LocationUpdateModel>("location", model);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<LocationUpdateModel> PutAsync(System.Guid id, LocationUpdateModel model)
        {
            try
            {
                model = await this.restService.PutAsync<LocationUpdateModel>($"location/{id}", model);
                return model;
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<List<LocationModel>> GetLocationsForModal(Guid assignedLocationId)
        {
            try
            {
                return await restService.GetAllAsync<LocationModel>($"location/locationsformodal/{assignedLocationId}");
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }
    }
}
