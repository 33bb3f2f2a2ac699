using Comet.Model.Action;
using Comet.Model.InvestigationAction;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.Model.Models.Action;
using Comet.Model.Models.SuggestedAction;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for investigation actions, root causes and comet factors. Each Load
    /// method pushes its result onto the matching observable stream, so callers watch the stream
    /// rather than the return value.
    /// </summary>
    public interface IInvestigationActionUiService : IUiService
    {
        /// <summary>
        /// Comet Factors the current investigation is mapped to
        /// </summary>
        IObservable<List<InvestigationCometFactorNavModel>> CometFactors { get; }

        /// <summary>
        /// Currently selected root cause AND related comet factor
        /// We omit actions and specify to use lists
        /// </summary>
        IObservable<InvestigationCometFactorNavModel> CurrentCometFactor { get; }

        /// <summary>
        /// Currently selected root cause AND related comet factor
        /// We omit actions and specify to use lists
        /// </summary>
        IObservable<InvestigationRootCauseModel> CurrentRootCause { get; }

        /// <summary>
        /// Top level investigation action list
        /// </summary>
        IObservable<List<InvestigationActionModel>> InvestigationActions { get; }

        /// <summary>
        /// Actions to show in modal body
        /// </summary>
        IObservable<List<InvestigationActionModel>> SelectedRootCauseActions { get; }

        /// <summary>
        /// Used to populate Suggested Action Modal
        /// </summary>
        IObservable<List<SuggestedActionModel>> SuggestedActionsByRootCause { get; }

        /// <summary>
        /// Slim version of actions for the tracker modal
        /// </summary>
        IObservable<List<ActionModel>> TrackerActions { get; }

        /// <summary>
        /// Adds a single action to root cause
        /// Would normally be in root cause service
        /// but is here to avoid a race condition dependency on comet factor service
        /// given how we are using the comet factor service right now
        /// </summary>
        /// <param name="investigationId"></param>
        /// <param name="action"></param>
        /// <param name="selectedRootCauseId"></param>
        /// <returns></returns>
        Task AddAction(Guid investigationId, string action, Guid selectedRootCauseId);

        /// <summary>
        /// Fully deletes action if it is only associated with a single root cause
        /// Otherwise it simply removes the link to the root cause from the action
        /// </summary>
        /// <param name="action"></param>
        Task DeleteAction(InvestigationActionModel action);

        /// <summary>
        /// Loads everything we need for the comet factors modal including users, all comet factors and all root cause ids
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task InitAsync(Guid investigationId, bool cometFactorsOnly = false);

        /// <summary>
        /// Loads all investigation comet factors for provided investigation
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task LoadCometFactors(Guid investigationId);

        /// <summary>
        /// Grabs the current comet factor in minimal manner to avoid overwriting actions
        /// The modal will load root cause actions for you independently once a root cause is selected
        /// </summary>
        /// <param name="cometFactorId"></param>
        Task LoadCurrentCometFactor(Guid cometFactorId);

        /// <summary>
        /// Loads current root cause in Modal for Editing
        /// </summary>
        /// <param name="rootCauseId"></param>
        Task LoadCurrentRootCause(Guid rootCauseId);

        /// <summary>
        /// Loads actions based on investigation id
        /// Raises InvestigationActions
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task LoadInvestigationActions(Guid investigationId);

        /// <summary>
        /// Loads actions connected to this root cause
        /// Raises SelectedRootCauseActions
        /// </summary>
        /// <param name="selectedRootCauseId"></param>
        /// <returns></returns>
        Task LoadSelectedRootCauseActions(Guid selectedRootCauseId);

        /// <summary>
        /// Populates a list of suggested actions
        /// </summary>
        /// <returns></returns>
        Task LoadSuggestedActionsByRootCauseAsync(Guid investigationId, string rootCause);

        /// <summary>
        /// Loads actions for tracker modal which optimizes loading by not including some underlying
        /// models in the request.
        /// </summary>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task LoadTrackerActions(Guid investigationId);

        /// <summary>
        /// Updates root cause details from the investigation root cause modal body
        /// Updated values will be stored on the current root cause modal view
        /// </summary>
        /// <param name="model"></param>
        Task UpdateRootCauseDetails(InvestigationRootCauseModel model);
        /// <summary>
        /// Saves an action from an update model and returns the server copy. The cached action
        /// lists are not said to refresh, so reload them when the UI depends on them.
        /// </summary>
        Task<InvestigationActionModel> UpdateInvestigationAction(InvestigationActionUpdateModel model);
        /// <summary>
        /// Returns lookup entries for actions that can be linked to the given root cause within the
        /// investigation. Both ids are needed because the lookup is scoped to one investigation.
        /// </summary>
        Task<List<ActionLookupModel>> GetActionLookupForRootCause(Guid investigationId, Guid rootCauseId);
        /// <summary>
        /// Fetches a single action by id directly. It returns the model and does not touch the
        /// InvestigationActions or SelectedRootCauseActions streams.
        /// </summary>
        Task<InvestigationActionModel> GetAction(Guid actionId);
    }
}
