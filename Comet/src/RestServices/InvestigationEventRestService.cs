/*
 * Gives client-side access to investigation events over the REST API, with the same try, log and
 * return-default shape as the event data service. Each method makes one IRestService call on a
 * relative route under investigationevent. Exceptions are logged by method name and turned into
 * null or false. Beyond the plain create, read, update and delete routes, it adds insertion beside
 * an existing event, reordering, listing by investigation, and the barrier and change assignment
 * routes.
 */
using Comet.Model.InvestigationEvent;
using Comet.Model.Models.Barrier;
using Comet.Model.Models.Change;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class InvestigationEventRestService : RestServiceBase, IInvestigationEventRestService, ITransientService
{
    private readonly IRestService restService;

    public InvestigationEventRestService(IRestService restService, ILogger<InvestigationEventRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    /// <summary>
    /// Posts the assignment to investigationeventbarrier and returns the event as updated by the
    /// server; null means the call threw and was logged.
    /// </summary>
    public async Task<InvestigationEventModel> CreateBarrierAssignmentAsync(BarrierAssignmentModel assignmentModel)
    {
        try
        {
            return await restService.PostAsync<InvestigationEventModel>("investigationeventbarrier", assignmentModel);
        }
        catch (Exception ex)
        {
            LogException(ex, "CreateBarrierAssignmentAsync");

            return default;
        }
    }

    public async Task<InvestigationEventModel> CreateChangeAssignmentAsync(ChangeAssignmentModel assignmentModel)
    {
        try
        {
            return await restService.PostAsync<InvestigationEventModel>("investigationeventchange", assignmentModel);
        }
        catch (Exception ex)
        {
            LogException(ex, "CreateChangeAssignmentAsync");

            return default;
        }
    }

    /// <summary>
    /// false covers both a server-side refusal and a caught exception.
    /// </summary>
    public async Task<bool> DeleteAsync(Guid id)
    {
        try
        {
            return await restService.DeleteAsync("investigationevent", id);
        }
        catch (Exception ex)
        {
            LogException(ex, "DeleteAsync");

            return default;
        }
    }

    public async Task<List<InvestigationEventModel>> GetAllAsync()
    {
        try
        {
            return await restService.GetAllAsync<InvestigationEventModel>("investigationevent");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetAllAsync");

            return default;
        }
    }

    public async Task<InvestigationEventModel> GetByIdAsync(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<InvestigationEventModel>($"investigationevent/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetByIdAsync");

            return default;
        }
    }

    /// <summary>
    /// Lists the events of one investigation, e.g. id g goes to
    /// investigationevent/byinvestigation/g; a failure yields null rather than an empty list, so
    /// callers iterating the result must check for null.
    /// </summary>
    public async Task<List<InvestigationEventModel>> GetByInvestigationAsync(Guid id)
    {
        try
        {
            return await restService.GetAllAsync<InvestigationEventModel>($"investigationevent/byinvestigation/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, "GetByInvestigationAsync");

            return default;
        }
    }

    /// <summary>
    /// Places a new event beside the event with the given id. The bool is formatted into the path
    /// with bool.ToString, so insertLeft true produces investigationevent/insert/{id}/True and
    /// false produces investigationevent/insert/{id}/False; what each side means is decided by the
    /// server.
    /// </summary>
    public async Task<InvestigationEventModel> InsertAsync(Guid id, InvestigationEventCreateModel model, bool insertLeft)
    {
        try
        {
            return await restService.PostAsync<InvestigationEventModel, InvestigationEventCreateModel>($"investigationevent/insert/{id}/{insertLeft}", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "InsertAsync");

            return default;
        }
    }

    /// <summary>
    /// Unlike InsertAsync, this posts to the collection route with no neighbouring event id, so the
    /// request carries no position.
    /// </summary>
    public async Task<InvestigationEventModel> PostAsync(InvestigationEventCreateModel model)
    {
        try
        {
            return await restService.PostAsync<InvestigationEventModel, InvestigationEventCreateModel>("investigationevent", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PostAsync");

            return default;
        }
    }

    public async Task<InvestigationEventModel> PutAsync(Guid id, InvestigationEventModel model)
    {
        try
        {
            return await restService.PutAsync<InvestigationEventModel>($"investigationevent/{id}", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PutAsync");

            return default;
        }
    }

    /// <summary>
    /// Sends the whole model to the order route for this id; the plain update uses
    /// investigationevent/{id} instead.
    /// </summary>
    public async Task<InvestigationEventModel> PutOrderAsync(Guid id, InvestigationEventModel model)
    {
        try
        {
            return await restService.PutAsync<InvestigationEventModel>($"investigationevent/order/{id}", model);
        }
        catch (Exception ex)
        {
            LogException(ex, "PutOrderAsync");

            return default;
        }
    }
    /// <summary>
    /// Removal reuses the creation route with PUT in place of POST, so the verb alone separates the
    /// two requests.
    /// </summary>
    public async Task<InvestigationEventModel> RemoveBarrierAssignmentAsync(BarrierAssignmentModel assignmentModel)
    {
        try
        {
            return await restService.PutAsync<InvestigationEventModel>("investigationeventbarrier", assignmentModel);
        }
        catch (Exception ex)
        {
            LogException(ex, "RemoveBarrierAssignmentAsync");

            return default;
        }
    }

    /// <summary>
    /// Mirror of RemoveBarrierAssignmentAsync for change assignments.
    /// </summary>
    public async Task<InvestigationEventModel> RemoveChangeAssignmentAsync(ChangeAssignmentModel assignmentModel)
    {
        try
        {
            return await restService.PutAsync<InvestigationEventModel>("investigationeventchange", assignmentModel);
        }
        catch (Exception ex)
        {
            LogException(ex, "RemoveChangeAssignmentAsync");

            return default;
        }
    }
}
