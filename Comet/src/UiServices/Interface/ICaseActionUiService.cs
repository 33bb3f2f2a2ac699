using Comet.Model.Action;
using Comet.Model.Models.CaseAction;
using Comet.Model.User;
using Comet.Shared.Abstractions;

namespace Comet.UiServices.Interface;

/// <summary>
/// The actions of a case: LoadCaseActionsTracker publishes them on CaseActionTracker.
/// </summary>
public interface ICaseActionUiService : IUiService
{
    IObservable<List<ActionModel>> CaseActionTracker { get; }

    Task LoadCaseActionsTracker(Guid caseId);

    /// <summary>
    /// Null when the action was not created.
    /// </summary>
    Task<CaseActionModel> CreateActionAsync(CaseActionUpdateModel model);

    /// <summary>
    /// The users an action can be assigned to.
    /// </summary>
    Task<List<UserModel>> GetAllUsers();
}
