/*
 * Wraps the REST calls for investigation changes and their links to events and event data. Fetched
 * change lists are republished to UI subscribers through three replay subjects, and each subject
 * keeps only the latest list. Create and delete first reload the investigation's full change list,
 * then its essential changes, and then ask the investigation state service to refresh, all before
 * returning. Update reloads only the full list, and a description update refreshes only the
 * investigation state. The assignment methods build a ChangeAssignmentModel and return what the
 * event or event-data REST service gives back, leaving the published lists untouched.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Change;
using Comet.Model.InvestigationChange;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.Models.Change;
using Comet.Model.Models.InvestigationChange;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using InvestigationChangeModel = Comet.Model.InvestigationChange.InvestigationChangeModel;
using InvestigationChangeUpdateModel = Comet.Model.InvestigationChange.InvestigationChangeUpdateModel;
using InvestigationEventModel = Comet.Model.InvestigationEvent.InvestigationEventModel;
using InvestigationEventDataModel = Comet.Model.InvestigationEventData.InvestigationEventDataModel;

namespace Comet.Services;

public class InvestigationChangeUiService : IInvestigationChangeUiService
{
    public InvestigationChangeUiService(
        IChangeRestService changeRestService,
        IInvestigationChangeRestService investigationChangeRestService,
        IInvestigationStateUiService investigationStateUiService,
        IInvestigationEventRestService investigationEventRestService,
        IInvestigationEventDataRestService investigationEventDataRestService)
    {
        this.changeRestService = changeRestService;
        this.investigationChangeRestService = investigationChangeRestService;
        this.investigationStateUiService = investigationStateUiService;
        this.investigationEventRestService = investigationEventRestService;
        this.investigationEventDataRestService = investigationEventDataRestService;
    }

    /// <summary>
    /// AsObservable hides the subject, so subscribers can read but cannot push lists of their own.
    /// A new subscriber gets the last loaded list at once, or nothing if LoadChangesAsync has never
    /// run.
    /// </summary>
    public IObservable<List<ChangeModel>> Changes => changesSubject.AsObservable();
    public IObservable<List<InvestigationChangeModel>> EssentialsChanges => essentialsChangesSubject.AsObservable();

    public IObservable<List<InvestigationChangeModel>> InvestigationChanges =>
        investigationChangesSubject.AsObservable();

    /// <summary>
    /// TargetId carries the event id here. The event-data variant below puts the event-data id in
    /// the same field and sends it to a different REST service.
    /// </summary>
    public async Task<InvestigationEventModel> CreateEventChangeAssignmentAsync(Guid investigationEventId,
        Guid investigationChangeId)
    {
        var model = new ChangeAssignmentModel
        {
            InvestigationChangeId = investigationChangeId,
            TargetId = investigationEventId
        };

        return await investigationEventRestService.CreateChangeAssignmentAsync(model);
    }

    public async Task<InvestigationEventDataModel> CreateEventDataChangeAssignmentAsync(Guid investigationEventDataId,
        Guid investigationChangeId)
    {
        var model = new ChangeAssignmentModel
        {
            InvestigationChangeId = investigationChangeId,
            TargetId = investigationEventDataId
        };

        return await investigationEventDataRestService.CreateChangeAssignmentAsync(model);
    }

    public async Task<InvestigationChangeModel> CreateInvestigationChangeAsync(
        InvestigationChangeUpdateModel changeUpdateModel)
    {
        // The post must finish before the reloads below, so that the fetched lists can contain the
        // new change.
        var newChangeModel = await investigationChangeRestService.PostAsync(changeUpdateModel);

        // Both lists are refetched in full rather than having the returned model appended to them.
        await LoadInvestigationChangesAsync(changeUpdateModel.InvestigationId);
        await LoadEssentialsChangesAsync(changeUpdateModel.InvestigationId);
        await investigationStateUiService.RefreshInvestigationAsync();

        return newChangeModel;
    }

    public async Task DeleteInvestigationChangeAsync(Guid changeId, Guid investigationId)
    {
        // The investigation id is not needed for the delete itself, only for the reloads that
        // follow it.
        await investigationChangeRestService.DeleteAsync(changeId);

        await LoadInvestigationChangesAsync(investigationId);
        await LoadEssentialsChangesAsync(investigationId);
        await investigationStateUiService.RefreshInvestigationAsync();
    }

    /// <summary>
    /// Passes the REST task straight through without caching or publishing the result.
    /// </summary>
    public Task<InvestigationChangeModel> GetInvestigationChangeAsync(Guid investigationChangeId)
    {
        return investigationChangeRestService.GetByIdAsync(investigationChangeId);
    }

    public async Task LoadChangesAsync()
    {
        var changes = await changeRestService.GetAllAsync();

        // Replaces the published list. Late subscribers receive this list as well, because the
        // subject replays its last value.
        changesSubject.OnNext(changes);
    }

    public async Task LoadEssentialsChangesAsync(Guid investigationId)
    {
        // Feeds EssentialsChanges, which is separate from the full per-investigation list in
        // InvestigationChanges.
        var changes = await investigationChangeRestService.GetEssentialChanges(investigationId);

        essentialsChangesSubject.OnNext(changes);
    }

    public async Task LoadInvestigationChangesAsync(Guid investigationId)
    {
        var changes = await investigationChangeRestService.GetAllByInvestigationIdAsync(investigationId);

        investigationChangesSubject.OnNext(changes);
    }

    public async Task<InvestigationEventModel> RemoveEventChangeAssignmentAsync(Guid investigationEventId,
        Guid investigationChangeId)
    {
        var model = new ChangeAssignmentModel
        {
            InvestigationChangeId = investigationChangeId,
            TargetId = investigationEventId
        };

        return await investigationEventRestService.RemoveChangeAssignmentAsync(model);
    }

    public async Task<InvestigationEventDataModel> RemoveEventDataChangeAssignmentAsync(
        Guid investigationEventDataId, Guid investigationChangeId)
    {
        var model = new ChangeAssignmentModel
        {
            InvestigationChangeId = investigationChangeId,
            TargetId = investigationEventDataId
        };

        return await investigationEventDataRestService.RemoveChangeAssignmentAsync(model);
    }

    public async Task<InvestigationChangeModel> UpdateInvestigationChangeAsync(
        InvestigationChangeModel change)
    {
        // The id in the URL comes from the model itself, so the change must already carry its
        // InvestigationChangeId.
        var updatedChange = await investigationChangeRestService.PutAsync(change.InvestigationChangeId, change);

        // Only the full change list is reloaded here; the essentials list is not refetched.
        await LoadInvestigationChangesAsync(change.InvestigationId);
        await investigationStateUiService.RefreshInvestigationAsync();

        return updatedChange;
    }


    public async Task<InvestigationChangeModel> UpdateInvestigationChangeDescriptionAsync(
        InvestigationChangeDescriptionUpdateModel changeDescriptionUpdateModel)
    {
        var result = await investigationChangeRestService.UpdateDescription(changeDescriptionUpdateModel);

        // A null result skips the investigation refresh, and the null is still returned to the
        // caller.
        if (result != null) await investigationStateUiService.RefreshInvestigationAsync();

        return result;
    }

    public async Task<bool> IsInvestigationChangeAssigned(Guid? investigationChangeId)
    {
        // A null id counts as assigned and returns true without calling the server.
        if (!investigationChangeId.HasValue) return true;

        return await investigationChangeRestService.IsInvestigationChangeAssigned(investigationChangeId);
    }

    private readonly IChangeRestService changeRestService;
    private readonly IInvestigationChangeRestService investigationChangeRestService;
    private readonly IInvestigationEventDataRestService investigationEventDataRestService;
    private readonly IInvestigationEventRestService investigationEventRestService;
    private readonly IInvestigationStateUiService investigationStateUiService;
    /// <summary>
    /// Buffer size 1 means each subject replays just the most recent list.
    /// </summary>
    private readonly
        ReplaySubject<List<ChangeModel>> changesSubject = new(1);

    private readonly
        ReplaySubject<List<InvestigationChangeModel>> essentialsChangesSubject = new(1);

    private readonly
        ReplaySubject<List<InvestigationChangeModel>> investigationChangesSubject = new(1);
}
