/*
 * Holds barrier, hazard and target data for investigation screens as replayed observable streams
 * and routes barrier edits to the REST services. Load methods fetch one collection and push it
 * into a single-value ReplaySubject; create, update and delete methods await the REST call and
 * then reload the affected stream. Changes to investigation barriers, hazards and targets are
 * followed by investigationStateUiService.RefreshInvestigationAsync, while changes to the client
 * barrier catalogue only reload AvailableBarriers. Event and event-data barrier assignments build
 * the same BarrierAssignmentModel and return the server's response without touching any subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Model.Hazard;
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.InvestigationHazard;
using Comet.Model.InvestigationTarget;
using Comet.Model.Models.Barrier;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services;

public class InvestigationBarrierUiService : IInvestigationBarrierUiService, IUiService
{
    /// <summary>
    /// Each subject replays its most recent list to new subscribers; a null returned by a REST call
    /// is pushed as it is.
    /// </summary>
    private readonly ReplaySubject<List<BarrierDisplayModel>?> availableBarriersSubject =
        new ReplaySubject<List<BarrierDisplayModel>?>(1);

    private readonly ReplaySubject<List<InvestigationBarrierModel>?> barriersAsInvestigationBarrierSubject =
        new ReplaySubject<List<InvestigationBarrierModel>?>(1);

    private readonly ReplaySubject<List<HazardModel>?>
        hazardsSubject = new ReplaySubject<List<HazardModel>?>(1);

    private readonly ReplaySubject<List<InvestigationBarrierModel>?> investigationBarriersSubject =
        new ReplaySubject<List<InvestigationBarrierModel>?>(1);

    private readonly ReplaySubject<List<InvestigationHazardModel>?> investigationHazardsSubject =
        new ReplaySubject<List<InvestigationHazardModel>?>(1);

    private readonly ReplaySubject<List<InvestigationTargetModel>?> investigationTargetsSubject =
        new ReplaySubject<List<InvestigationTargetModel>?>(1);

    /// <summary>
    /// Filled synchronously from IncidentTypeConstant rather than by a REST call; see
    /// LoadTargetsForInvestigationType.
    /// </summary>
    private readonly ReplaySubject<Dictionary<string, string>?> targetsSubject = new ReplaySubject<Dictionary<string, string>?>(1);

    private readonly IHazardRestService hazardRestService;

    private readonly IInvestigationStateUiService investigationStateUiService;

    private readonly IInvestigationHazardRestService investigationHazardRestService;
    private readonly IInvestigationTargetRestService investigationTargetRestService;
    private readonly IInvestigationBarrierRestService investigationBarrierRestService;
    private readonly IInvestigationEventRestService investigationEventRestService;
    private readonly IInvestigationEventDataRestService investigationEventDataRestService;

    public InvestigationBarrierUiService(
        IInvestigationStateUiService investigationStateUiService,
        IHazardRestService hazardRestService,
        IInvestigationHazardRestService investigationHazardRestService,
        IInvestigationTargetRestService investigationTargetRestService,
        IInvestigationBarrierRestService investigationBarrierRestService,
        IInvestigationEventRestService investigationEventRestService,
        IInvestigationEventDataRestService investigationEventDataRestService
    )
    {
        this.investigationStateUiService = investigationStateUiService;
        this.hazardRestService = hazardRestService;
        this.investigationHazardRestService = investigationHazardRestService;
        this.investigationTargetRestService = investigationTargetRestService;
        this.investigationBarrierRestService = investigationBarrierRestService;
        this.investigationEventRestService = investigationEventRestService;
        this.investigationEventDataRestService = investigationEventDataRestService;
    }

    public IObservable<List<BarrierDisplayModel>?> AvailableBarriers => availableBarriersSubject.AsObservable();

    public IObservable<List<InvestigationBarrierModel>?> BarriersAsInvestigationBarrier =>
        barriersAsInvestigationBarrierSubject.AsObservable();

    public IObservable<List<HazardModel>?> Hazards => hazardsSubject.AsObservable();

    public IObservable<List<InvestigationBarrierModel>?> InvestigationBarriers =>
        investigationBarriersSubject.AsObservable();

    public IObservable<List<InvestigationHazardModel>?> InvestigationHazards =>
        investigationHazardsSubject.AsObservable();

    public IObservable<List<InvestigationTargetModel>?> InvestigationTargets =>
        investigationTargetsSubject.AsObservable();

    public IObservable<Dictionary<string, string>?> Targets => targetsSubject.AsObservable();

    /// <summary>
    /// Creating, updating or deleting a client barrier reloads only the available barriers list and
    /// does not refresh the investigation state.
    /// </summary>
    public async Task CreateBarrier(BarrierUpdateModel updateModel)
    {
        await investigationBarrierRestService.CreateBarrierAsync(updateModel);
        await LoadAvailableBarriersAsync();
    }

    public async Task<InvestigationEventModel?> CreateEventBarrierAssignmentAsync(Guid investigationEventId,
        Guid investigationBarrierId)
    {
        // TargetId carries the event id here; the event-data variant below builds the same model
        // with an event-data id and sends it through a different REST service.
        var updateModel = new BarrierAssignmentModel { InvestigationBarrierId = investigationBarrierId, TargetId = investigationEventId };
        return await investigationEventRestService.CreateBarrierAssignmentAsync(updateModel);
    }

    public async Task<InvestigationEventDataModel?> CreateEventDataBarrierAssignmentAsync(Guid investigationEventDataId,
        Guid investigationBarrierId)
    {
        var updateModel = new BarrierAssignmentModel { InvestigationBarrierId = investigationBarrierId, TargetId = investigationEventDataId };
        return await investigationEventDataRestService.CreateBarrierAssignmentAsync(updateModel);
    }

    /// <summary>
    /// The reload and state refresh run only when the POST returns a model; on null the caller gets
    /// null and every stream keeps its previous value. InvestigationBarriers is reloaded before the
    /// state refresh starts.
    /// </summary>
    public async Task<InvestigationBarrierModel?> CreateInvestigationBarrierAsync(InvestigationBarrierUpdateModel barrierUpdateModel)
    {
        var updatedBarrierModel = await investigationBarrierRestService.PostAsync(barrierUpdateModel);

        if (updatedBarrierModel != null)
        {
            await LoadInvestigationBarriersAsync(barrierUpdateModel.InvestigationId);

            await investigationStateUiService.RefreshInvestigationAsync();
        }

        return updatedBarrierModel;
    }

    public async Task DeleteBarrierAsync(Guid barrierId)
    {
        await investigationBarrierRestService.DeleteBarrierAsync(barrierId);
        await LoadAvailableBarriersAsync();
    }

    /// <summary>
    /// Unlike the create and update paths, deletion reloads unconditionally. It refreshes both the
    /// investigation's barriers and the available catalogue, then the investigation state, so both
    /// lists are fetched before the state refresh begins.
    /// </summary>
    public async Task DeleteInvestigationBarrierAsync(Guid barrierId, Guid investigationId)
    {
        await investigationBarrierRestService.DeleteAsync(barrierId);
        await LoadInvestigationBarriersAsync(investigationId);
        await LoadAvailableBarriersAsync();

        await investigationStateUiService.RefreshInvestigationAsync();
    }

    /// <summary>
    /// Returns the catalogue without publishing it; LoadAvailableBarriersAsync is the variant that
    /// pushes the result to AvailableBarriers.
    /// </summary>
    public async Task<List<BarrierDisplayModel>?> GetAvailableBarriers()
    {
        return await investigationBarrierRestService.GetBarrierDisplayModels();
    }

    public Task<InvestigationBarrierModel?> GetInvestigationBarrierAsync(Guid investigationBarrierId)
    {
        return investigationBarrierRestService.GetByIdAsync(investigationBarrierId);
    }

    public async Task LoadAvailableBarriersAsync()
    {
        var models = await GetAvailableBarriers();

        availableBarriersSubject.OnNext(models);
    }

    /// <summary>
    /// No create, update or delete method in this class reloads BarriersAsInvestigationBarrier, so
    /// it changes only when this method is called again.
    /// </summary>
    public async Task LoadBarriersAsInvestigationBarriers()
    {
        var models = await investigationBarrierRestService.GetAsInvestigationBarriers();

        barriersAsInvestigationBarrierSubject.OnNext(models);
    }

    /// <summary>
    /// Loads every hazard with no investigation filter, unlike LoadInvestigationHazardsAsync, which
    /// holds only those tied to one investigation.
    /// </summary>
    public async Task LoadHazardsAsync()
    {
        var models = await hazardRestService.GetAllAsync();

        hazardsSubject.OnNext(models);
    }

    public async Task LoadInvestigationBarriersAsync(Guid investigationId)
    {
        var models = await investigationBarrierRestService.GetAllByInvestigationIdAsync(investigationId);

        investigationBarriersSubject.OnNext(models);
    }

    public async Task LoadInvestigationHazardsAsync(Guid investigationId)
    {
        var models = await investigationHazardRestService.GetAllByInvestigationIdAsync(investigationId);

        investigationHazardsSubject.OnNext(models);
    }

    public async Task LoadInvestigationTargetsAsync(Guid investigationId)
    {
        var models = await investigationTargetRestService.GetAllByInvestigationIdAsync(investigationId);

        investigationTargetsSubject.OnNext(models);
    }

    /// <summary>
    /// ToDictionary copies the pairs into a new dictionary and throws ArgumentException if two
    /// entries share a key; the push happens synchronously, so current subscribers get the targets
    /// before this method returns.
    /// </summary>
    public void LoadTargetsForInvestigationType(string investigationType)
    {
        var targets = IncidentTypeConstant.Targets(investigationType).ToDictionary(x => x.Key, x => x.Value);

        targetsSubject.OnNext(targets);
    }

    public async Task<InvestigationEventModel?> RemoveEventBarrierAssignmentAsync(Guid investigationEventId,
        Guid investigationBarrierId)
    {
        // Removal mirrors creation: same model shape, TargetId set to the event id, and the
        // returned event is handed back without reloading any barrier stream.
        var updateModel = new BarrierAssignmentModel { InvestigationBarrierId = investigationBarrierId, TargetId = investigationEventId };
        return await investigationEventRestService.RemoveBarrierAssignmentAsync(updateModel);
    }

    public async Task<InvestigationEventDataModel?> RemoveEventDataBarrierAssignmentAsync(
        Guid investigationEventDataId,
        Guid investigationBarrierId)
    {
        var updateModel = new BarrierAssignmentModel { InvestigationBarrierId = investigationBarrierId, TargetId = investigationEventDataId };
        return await investigationEventDataRestService.RemoveBarrierAssignmentAsync(updateModel);
    }

    public async Task UpdateBarrier(Guid barrierId, BarrierUpdateModel updateModel)
    {
        await investigationBarrierRestService.UpdateClientBarrier(barrierId, updateModel);
        await LoadAvailableBarriersAsync();
    }

    /// <summary>
    /// Same pattern as creation: a null PUT result skips both the InvestigationBarriers reload and
    /// the state refresh.
    /// </summary>
    public async Task<InvestigationBarrierModel?> UpdateInvestigationBarrierAsync(
        InvestigationBarrierModel investigationBarrierModel)
    {
        var updatedInvestigationBarrierModel = await investigationBarrierRestService.PutAsync(
            investigationBarrierModel.InvestigationBarrierId, investigationBarrierModel);

        if (updatedInvestigationBarrierModel != null)
        {
            await LoadInvestigationBarriersAsync(investigationBarrierModel.InvestigationId);

            await investigationStateUiService.RefreshInvestigationAsync();
        }

        return updatedInvestigationBarrierModel;
    }

    /// <summary>
    /// A null id list becomes an empty list, so the REST service always receives a list. The state
    /// refresh runs only on a non-null result, and no hazard stream is reloaded here, so
    /// InvestigationHazards needs LoadInvestigationHazardsAsync to show the change.
    /// </summary>
    public async Task UpdateInvestigationHazardsAsync(Guid investigationId, List<Guid>? hazardIds)
    {
        hazardIds ??= new List<Guid>();

        var result =
            await investigationHazardRestService.UpdateInvestigationHazards(investigationId, hazardIds);

        if (result != null)
        {
            await investigationStateUiService.RefreshInvestigationAsync();
        }
    }

    /// <summary>
    /// Same handling as the hazards update: null becomes an empty list, the refresh runs only on a
    /// non-null result, and InvestigationTargets is not reloaded here.
    /// </summary>
    public async Task UpdateInvestigationTargetsAsync(Guid investigationId, List<string>? targetIds)
    {
        targetIds ??= new List<string>();

        var result =
            await investigationTargetRestService.UpdateInvestigationTargets(investigationId, targetIds);

        if (result != null)
        {
            await investigationStateUiService.RefreshInvestigationAsync();
        }
    }

    /// <summary>
    /// A null id returns true without calling the service, so callers treat a barrier with no id as
    /// assigned; otherwise the nullable id is passed through to the REST check.
    /// </summary>
    public async Task<bool> IsInvestigationBarrierAssigned(Guid? investigationBarrierId)
    {
        if (investigationBarrierId == null)
        {
            return true;
        }

        return await investigationBarrierRestService.IsInvestigationBarrierAssigned(investigationBarrierId);
    }
}
