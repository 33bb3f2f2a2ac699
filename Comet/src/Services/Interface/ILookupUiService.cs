using System.Collections.Generic;
using Comet.Model.Category;
using Comet.Model.Consequence;
using Comet.Model.Extension;
using Comet.Model.Location;
using Comet.Model.Models.AffectedParty;
using Comet.Model.Models.User;
using Comet.Model.Tag;
using Comet.Model.User;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// A generic service used to load data from the api that does not live in other services.
    /// Additionally should include the APIs for any child models as a result of the main API. (avoid redundant live lookups per page load and do it one time)
    /// </summary>
    public interface ILookupUiService : IUiService
    {
        /// <summary>
        /// List of all current categories
        /// </summary>
        IObservable<List<CategoryModel>> Categories { get; }

        /// <summary>
        /// List of all current consequences which will include impacts
        /// </summary>
        IObservable<List<ConsequenceModel>> Consequences { get; }

        /// <summary>
        /// List of all active Extension entities
        /// </summary>
        IObservable<List<ExtensionModel>> Extensions { get; }

        /// <summary>
        /// List of all location entities
        /// will be nested all the way down from enterprise and a cached tree model list
        /// </summary>
        IObservable<List<LocationModel>> Locations { get; }

        /// <summary>
        /// List of all active Tag entities
        /// </summary>
        IObservable<List<TagModel>> Tags { get; }

        /// <summary>
        /// List of all currently active users
        /// This just powers team modal / user added to the investigation team when creating it
        /// and is not a fully hydrated list of users
        /// </summary>
        IObservable<List<UserModel>> Users { get; }

        /// <summary>
        /// List of all current affected parties
        /// This is used in finance tasks and to show affected parties in the finance calculator
        /// </summary>
        IObservable<List<AffectedPartyModel>> AffectedParties { get; }
        
        /// <summary>
        /// Inits a user service and loads users to be a select list based off what the server determines is a valid assignee in current context
        /// i.e. if there is an investigation in progress we only want those users that can participate in the investigation
        /// </summary>
        /// <returns></returns>
        Task InitAsync();

        /// <summary>
        /// Loads list of categories via api to power admin categories modal
        /// </summary>
        Task<List<CategoryModel>> LoadCategoriesAsync(bool includeDeleted = false);

        /// <summary>
        /// Loads consequences / impacts
        /// These are not part of an investigation nested model so just load them directly
        /// </summary>
        Task LoadConsequencesAsync();

        /// <summary>
        /// Loads list of extensions via api to power admin extensions modal
        /// </summary>
        Task LoadExtensionsAsync();

        /// <summary>
        /// Loads the list of locations via api to power the admin locations modal.
        /// </summary>
        Task<List<LocationModel>> LoadLocationsAsync();

        /// <summary>
        /// Loads list of tags via api to power admin tags modal
        /// </summary>
        /// <returns></returns>
        Task<List<TagModel>> LoadTagsAsync();

        /// <summary>
        /// Loads a list of users which is not the full user models.
        /// </summary>
        /// <returns></returns>
        Task LoadUsersAsync();

        /// <summary>
        /// Loads list of currently active affected parties
        /// </summary>
        /// <returns></returns>
        Task<List<AffectedPartyModel>> LoadAffectedPartiesAsync();

        /// <summary>
        /// Replaces the cached Locations stream with the given list without calling the server.
        /// </summary>
        void SetLocations(List<LocationModel> locations);

        /// <summary>
        /// Get users available to assign to an investigation of a given locationId and incidentType
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="incidentType"></param>
        /// <returns></returns>
        Task<List<ModalUserModel>> GetInvestigationModalUsersAsync(Guid locationId, string incidentType = null, Guid? investigationId = null);
        
        /// <summary>
        /// Gets a list of users that should be selectable for adding to an investigation team
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="incidentType"></param>
        /// <returns></returns>
        Task<List<UserModel>> GetInvestigationTeamModalUsersAsync(Guid locationId, string incidentType, Guid? investigationId = null);
        
        /// <summary>
        /// Get users available to assign to an action
        /// </summary>
        /// <param name="investigationActionId"></param>
        /// <returns></returns>
        Task<List<UserModel>> GetUsersForActionAsync(Guid investigationActionId);
        
        /// <summary>
        /// Get users available to assign to an audit of a given locationId and inspectionType
        /// </summary>
        /// <param name="locationId"></param>
        /// <param name="inspectionType"></param>
        /// <returns></returns>
        Task<List<ModalUserModel>> GetAuditModalUsersAsync(Guid locationId, string inspectionType = null);

        /// <summary>
        /// Gets a list of users based on the request.  This will typically be Investigation/Audit team members, but does not apply any roles/permissions to them
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<List<ModalUserModel>> GetFilteredUsers(GetUsersRequestModel request);

        /// <summary>
        /// Loads list of locations active or inactive associated with home organization id of the investigation,
        /// plus any currently assigned locations that might belong to a different organization.
        /// </summary>
        Task<List<LocationModel>> GetLocationsForModal(Guid assignedLocationId);
    }
}
