/*
 * Wraps IRestService calls for the "group" resource so that each of the five operations maps to
 * exactly one request. List and create use the bare "group" route, read and update add the id to
 * the path, and delete passes the route and the id as separate arguments. Every call sits in its
 * own try/catch, so no exception leaves these methods. The exception is handed to the inherited
 * LogException together with the calling method's name, and the method then returns its fallback
 * value. The injected restService is set once in the constructor and is only read afterwards.
 */
using Comet.Model.Group;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices
{
    /// <summary>
    /// Client for groups. Failures are logged and reach callers as null, or as nothing for
    /// delete.
    /// </summary>
    public class GroupRestService : RestServiceBase, IGroupRestService, ITransientService
    {
        #region Fields
        /// <summary>
        /// The client that builds and sends every request for this instance; it is assigned in the
        /// constructor and never replaced.
        /// </summary>
        private readonly IRestService restService;
        #endregion

        #region Constructor
        public GroupRestService(IRestService restService, ILogger<GroupRestService> logger) : base(logger)
        {
            this.restService = restService;
        }
        #endregion

        #region Methods
        public async Task<List<GroupModel>> GetAllAsync()
        {
            try
            {
                // The list is typed as GroupModel, while GetByIdAsync asks the same resource for
                // GroupUpdateModel.
                return await this.restService.GetAllAsync<GroupModel>("group");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetAllAsync));
                // A failed read returns null rather than an empty list, so callers must check for
                // null before they enumerate.
                return null;
            }
        }

        public async Task<GroupUpdateModel> GetByIdAsync(Guid id)
        {
            try
            {
                // The Guid is formatted in its default hyphenated form, giving a path such as
                // "group/3f2504e0-4f89-11d3-9a0c-0305e82c3301".
                return await this.restService.GetByIdAsync<GroupUpdateModel>($"group/{id}");
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetByIdAsync));
                return null;
            }
        }

        public async Task<GroupModel> PostAsync(GroupUpdateModel model)
        {
            try
            {
                // The update model is sent as the body, and the reply is read as GroupModel.
                return await this.restService.PostAsync<GroupModel>("group", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PostAsync));
                return null;
            }
        }

        public async Task<GroupModel> PutAsync(Guid id, GroupUpdateModel model)
        {
            try
            {
                return await this.restService.PutAsync<GroupModel>($"group/{id}", model);
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(PutAsync));
                return null;
            }
        }

        public async Task DeleteAsync(Guid id)
        {
            try
            {
                // Unlike the other routes here, the id is not put into the path string but handed
                // to DeleteAsync as its own argument.
                await this.restService.DeleteAsync("group", id);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a caller cannot tell a failed
                // delete from one that succeeded.
                LogException(ex, nameof(DeleteAsync));
            }
        }
        #endregion
    }
}
