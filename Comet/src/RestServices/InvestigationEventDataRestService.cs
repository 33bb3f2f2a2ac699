/*
 * Wraps HTTP calls for investigation event data records and their barrier and change assignments,
 * sending each one through the injected IRestService with a fixed relative route. Every method has
 * the same shape: one awaited call inside a try block. On any exception, the base class's
 * LogException receives the exception and the method name, and the method returns default, which
 * is null for models and lists and false for the delete. Callers therefore have to treat null or
 * false as failure, because no exception leaves these methods. The class keeps no state beyond the
 * shared rest service.
 */
using Comet.Model.InvestigationEventData;
using Comet.Model.Models.Barrier;
using Comet.Model.Models.Change;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class InvestigationEventDataRestService : RestServiceBase, IInvestigationEventDataRestService, ITransientService
{
    /// <summary>
    /// Injected client that performs every request; all routes below are relative strings handed to
    /// it.
    /// </summary>
    private readonly IRestService restService;

    public InvestigationEventDataRestService(IRestService restService, ILogger<InvestigationEventDataRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    /// <summary>
    /// Links an event data record to a barrier by POSTing the assignment model, and returns the
    /// event data as the server sends it back.
    /// </summary>
    public async Task<InvestigationEventDataModel> CreateBarrierAssignmentAsync(BarrierAssignmentModel assignmentModel)
    {
        try
        {
            return await restService.PostAsync<InvestigationEventDataModel>("investigationeventdatabarrier", assignmentModel);
        }
        catch (Exception ex)
        {
            LogException(ex, "CreateBarrierAssignmentAsync");

            return default;
        }
    }

    /// <summary>
    /// Same pattern as the barrier version, but against the change assignment route.
    /// </summary>
    public async Task<InvestigationEventDataModel> CreateChangeAssignmentAsync(ChangeAssignmentModel assignmentModel)
    {
        try
        {
            return await restService.PostAsync<InvestigationEventDataModel>("investigationeventdatachange", assignmentModel);
        }
        catch (Exception ex)
        {
            LogException(ex, "CreateChangeAssignmentAsync");

            return default;
        }
    }

    /// <summary>
    /// The result is false both when the server reports the delete failed and when an exception was
    /// caught and logged, so false alone does not say which happened.
    /// </summary>
    public async Task<bool> DeleteAsync(Guid id)
    {
        try
        {
            return await restService.DeleteAsync("investigationeventdata", id);
        }
        catch (Exception ex)
        {
            LogException(ex, "DeleteAsync");

            return default;
        }
    }

    public async Task<List<InvestigationEventDataModel>> GetAllAsync()
    {
        try
        {
            return await restService.GetAllAsync<InvestigationEventDataModel>("investigationeventdata");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetAllAsync");

            return default;
        }
    }

    /// <summary>
    /// For an id g the request goes to investigationeventdata/byevent/g; a caught failure gives
    /// null, not an empty list.
    /// </summary>
    public async Task<List<InvestigationEventDataModel>> GetByEventDataIdAsync(Guid id)
    {
        try
        {
            return await restService.GetAllAsync<InvestigationEventDataModel>($"investigationeventdata/byevent/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetByEventDataIdAsync");

            return default;
        }
    }

    public async Task<InvestigationEventDataModel> GetByIdAsync(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<InvestigationEventDataModel>($"investigationeventdata/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetByIdAsync");

            return default;
        }
    }

    public async Task<InvestigationEventDataModel> PostAsync(InvestigationEventDataCreateModel model)
    {
        try
        {
            return await restService.PostAsync<InvestigationEventDataModel, InvestigationEventDataCreateModel>("investigationeventdata", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PostAsync");

            return default;
        }
    }

    public async Task<InvestigationEventDataModel> PutAsync(Guid id, InvestigationEventDataModel model)
    {
        try
        {
            return await restService.PutAsync<InvestigationEventDataModel>($"investigationeventdata/{id}", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PutAsync");

            return default;
        }
    }

    /// <summary>
    /// Sends the full model to the separate order route instead of investigationeventdata/{id} used
    /// by PutAsync.
    /// </summary>
    public async Task<InvestigationEventDataModel> PutOrderAsync(Guid id, InvestigationEventDataModel model)
    {
        try
        {
            return await restService.PutAsync<InvestigationEventDataModel>($"investigationeventdata/order/{id}", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PutOrderAsync");

            return default;
        }
    }
    /// <summary>
    /// Removal uses PUT on the same route that CreateBarrierAssignmentAsync POSTs to, so the HTTP
    /// verb alone distinguishes a removal from a creation at this route.
    /// </summary>
    public async Task<InvestigationEventDataModel> RemoveBarrierAssignmentAsync(BarrierAssignmentModel assignmentModel)
    {
        try
        {
            return await restService.PutAsync<InvestigationEventDataModel>("investigationeventdatabarrier", assignmentModel);
        }
        catch (Exception ex)
        {
            LogException(ex, "RemoveBarrierAssignmentAsync");

            return default;
        }
    }

    /// <summary>
    /// As with barriers, the change assignment is removed by a PUT to the route that creation POSTs
    /// to.
    /// </summary>
    public async Task<InvestigationEventDataModel> RemoveChangeAssignmentAsync(ChangeAssignmentModel assignmentModel)
    {
        try
        {
            return await restService.PutAsync<InvestigationEventDataModel>("investigationeventdatachange", assignmentModel);
        }
        catch (Exception ex)
        {
            LogException(ex, "RemoveChangeAssignmentAsync");

            return default;
        }
    }
}
