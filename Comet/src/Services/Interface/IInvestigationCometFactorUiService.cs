using System.Collections.Generic;
using Comet.Model.InvestigationAction;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for an investigation's comet factors, root causes and actions.
    /// CurrentCometFactors is scoped to the investigation, while AllCometFactors holds every
    /// possible factor.
    /// </summary>
    public interface IInvestigationCometFactorUiService : IUiService
    {
        /// <summary>
        /// All Root Causes, Actions, and Comet Factors associated with the current investigation
        /// </summary>
        IObservable<List<InvestigationCometFactorNavModel>> CurrentCometFactors { get; }

        /// <summary>
        /// All possible Comet Factors
        /// </summary>
        IObservable<List<InvestigationCometFactorNavModel>> AllCometFactors { get; }

        /// <summary>
        /// Changes the order of comet factors
        /// </summary>
        /// <param name="cometFactorId"></param>
        /// <param name="increment"></param>
        Task ChangeOrder(Guid cometFactorId, string increment, Guid investigationId);

        /// <summary>
        /// Gets a single comet factor by ID
        /// </summary>
        /// <param name="cometFactorId"></param>
        Task<InvestigationCometFactorNavModel> GetSingleCometFactor(Guid cometFactorId);

        /// <summary>
        /// Initializes the investigation service and comet factors for an investigation
        /// </summary>
        /// <param name="investigationId"></param>
        Task InitAsync(Guid investigationId);

        /// <summary>
        /// Loads all comet factors for an investigation
        /// </summary>
        /// <param name="investigationId"></param>
        Task LoadInvestigationCometFactors(Guid investigationId);

        /// <summary>
        /// Updates the investigation comet factor
        /// </summary>
        /// <param name="cometFactor"></param>
        /// <returns></returns>
        Task<InvestigationCometFactorModel> UpdateCometFactor(InvestigationCometFactorNavModel cometFactor);

        /// <summary>
        /// Updates an investigation root cause
        /// </summary>
        /// <param name="rootCause"></param>
        Task UpdateRootCause(InvestigationRootCauseModel rootCause);

        /// <summary>
        /// Updates an investigation action associated to a root cause. We already have the root cause id
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        Task UpdateRootCauseAction(InvestigationActionUpdateModel action);

        /// <summary>
        /// Adds an investigation action associated to a root cause. We already have the root cause id
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        Task AddRootCauseAction(InvestigationActionUpdateModel action);

        /// <summary>
        /// Links an existing action entity to another root cause, so one action can then be shared
        /// by several root causes.
        /// </summary>
        Task AddActionToRootCause(Guid rootCauseId, Guid actionEntityId);

        /// <summary>
        /// Toggles the third-party opt-out on a comet factor. The justification records the reason
        /// for opting out.
        /// </summary>
        Task ToggleThirdPartyOptOut(Guid cometFactorId, Guid investigationId, string justification);

        /// <summary>
        /// Removes the action from the given root cause. The root cause id is required because an
        /// action may be shared by several root causes.
        /// </summary>
        Task DeleteAction(Guid investigationActionId, Guid rootCauseId);
        
        /// <summary>
        /// Synchronous check, answered from the action model itself, of whether more than one root
        /// cause uses the action. Use it before DeleteAction to warn that other root causes still
        /// use it.
        /// </summary>
        bool ActionIsSharedByRootCauses(InvestigationActionModel action);
    }
}
