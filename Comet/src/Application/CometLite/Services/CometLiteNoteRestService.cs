/*
 * Wraps the "CometLiteNote" REST routes for notes: create, read by id, by event plus notepad root
 * map id or code, list by event, update, delete, cascade delete, and a yes/no check on root maps
 * for a subcategory. Each method builds a path from the url constant plus segments and ids and
 * hands it to the injected IRestService. Failures are caught and logged under the method's name.
 * Reads and writes then return null and deletes return normally. Only the root map check rethrows,
 * so that check is the only call here whose errors reach callers.
 */
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Model.Models.CometLiteNote;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.Application.CometLite.Services;

public class CometLiteNoteRestService : RestServiceBase, ICometLiteNoteRestService, ITransientService
{
    #region Fields

    /// <summary>
    /// Base route segment that starts every request path. For example, GetAsync for an id builds
    /// "CometLiteNote/{id}".
    /// </summary>
    private const string url = "CometLiteNote";
    private readonly IRestService restService;

    #endregion

    #region Constructors

    public CometLiteNoteRestService(
        IRestService restService,
        ILogger<CometLiteNoteRestService> logger) 
        :base(logger)
    {
        this.restService = restService;
    }

    #endregion

    #region Public

    public async Task CascadeDeleteCometLiteNote(Guid id)
    {
        try
        {
            // The id is passed to DeleteAsync as a separate argument, not in the path. Only the
            // "/cascade-delete" suffix differs from DeleteAsync below.
            await restService.DeleteAsync($"{url}/cascade-delete", id);
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(CascadeDeleteCometLiteNote));
        }
    }

    public async Task<CometLiteNoteModel> CreateAsync(CometLiteNoteModel model)
    {
        try
        {
            return await restService.PostAsync<CometLiteNoteModel>(url, model);
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(CreateAsync));
            return null;
        }
    }

    public async Task DeleteAsync(Guid id)
    {
        try
        {
            await restService.DeleteAsync(url, id);
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(DeleteAsync));
        }
    }

    public async Task<CometLiteNoteModel> GetAsync(Guid id)
    {
        try
        {
            // The id is placed in the path and sent to GetByIdAsync.
            return await restService.GetByIdAsync<CometLiteNoteModel>($"{url}/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(GetAsync));
            return null;
        }
    }

    public async Task<CometLiteNoteModel> GetByInvestigationEventAndRootMapId(Guid investigationEventId, Guid notepadRootMapId)
    {
        try
        {
            // Both ids go into the path as segments, event id first and root map id second.
            return await restService.GetByIdAsync<CometLiteNoteModel>($"{url}/by-event-and-notepad-root-map/{investigationEventId}/{notepadRootMapId}");
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(GetByInvestigationEventAndRootMapId));
            return null;
        }
    }

    public async Task<CometLiteNoteModel> GetByInvestigationEventAndRootMapCode(Guid investigationEventId, string code)
    {
        try
        {
            // The code string is inserted into the path exactly as given.
            return await restService.GetByIdAsync<CometLiteNoteModel>($"{url}/by-event-and-notepad-root-map-code/{investigationEventId}/{code}");
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(GetByInvestigationEventAndRootMapCode));
            return null;
        }
    }

    public async Task<List<CometLiteNoteModel>> GetByInvestigationEventId(Guid investigationEventId)
    {
        try
        {
            return await restService.GetByIdAsync<List<CometLiteNoteModel>>($"{url}/by-investigation/{investigationEventId}");
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(GetByInvestigationEventId));
            return null;
        }
    }

    public async Task<CometLiteNoteModel> PutAsync(Guid id, CometLiteNoteModel model)
    {
        try
        {
            return await restService.PutAsync<CometLiteNoteModel>($"{url}/{id}", model);
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(PutAsync));
            return null;
        }
    }

    public async Task<bool> AreRootMapsAssignedToSubCategory(Guid investigationEventId, string subCategoryCode)
    {
        try
        {
            // Unlike the lookups, this uses GetAsync, and a bool result has no null to fall back
            // on. A failure is therefore logged and rethrown to the caller.
            return await restService.GetAsync<bool>($"{url}/arerootmapsassignedtosubcategory/{investigationEventId}/{subCategoryCode}");
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(AreRootMapsAssignedToSubCategory));
            throw;
        }
    }

    #endregion
}
