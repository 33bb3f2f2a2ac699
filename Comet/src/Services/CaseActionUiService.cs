/*
 * Keeps the action list of the current case in a one-slot replay subject that pages observe
 * through CaseActionTracker. LoadCaseActionsTracker fetches a case's actions and pushes them,
 * replacing whatever list the subject held before, so loading another case switches every
 * subscriber to that case. Creating an action and listing users pass straight through to the rest
 * services and leave the tracker alone.
 */
using Comet.Model.Action;
using Comet.Model.Models.CaseAction;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.UiServices.Interface;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services;

/// <summary>
/// Holds the actions of one case at a time, so the create dialog's reload reaches the actions page.
/// </summary>
public class CaseActionUiService : ICaseActionUiService
{
    private readonly ICaseActionRestService caseActionRestService;
    private readonly IUserRestService userRestService;
    /// <summary>
    /// A buffer size of 1 keeps only the latest list, so a subscriber that arrives after a load
    /// still gets it at once. Before the first load, it gets nothing.
    /// </summary>
    private readonly ReplaySubject<List<ActionModel>> caseActionTracker = new(1);

    public CaseActionUiService(ICaseActionRestService caseActionRestService, IUserRestService userRestService)
    {
        this.caseActionRestService = caseActionRestService;
        this.userRestService = userRestService;
    }

    /// <summary>
    /// AsObservable hides the subject, so only this class can push new values.
    /// </summary>
    public IObservable<List<ActionModel>> CaseActionTracker => caseActionTracker.AsObservable();

    public async Task LoadCaseActionsTracker(Guid caseId)
    {
        caseActionTracker.OnNext(await caseActionRestService.GetByCaseActionTrackerId(caseId));
    }

    public async Task<CaseActionModel> CreateActionAsync(CaseActionUpdateModel model)
    {
        // Creating does not refresh the tracker; LoadCaseActionsTracker must be called afterwards
        // for the new action to appear.
        return await caseActionRestService.PostAsync(model);
    }

    public async Task<List<UserModel>> GetAllUsers()
    {
        return await userRestService.GetAllAsync();
    }
}
