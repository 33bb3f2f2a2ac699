/*
 * Wraps the audit section REST routes: list all, list the sections of one audit, fetch one, create
 * and update. Each call logs any exception through LogException with the method name and returns
 * null. Callers therefore see null both for a failed request and for a null response.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.AuditSection;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.Services;

public class AuditSectionRestService : RestServiceBase, IAuditSectionRestService, ITransientService
{
    private readonly IRestService restService;
    public AuditSectionRestService(IRestService restService, ILogger<AuditSectionRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    public async Task<List<AuditSectionModel>> GetAllAsync()
    {
        try
        {
            return await restService.GetAllAsync<AuditSectionModel>("auditsection");
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(GetAllAsync));
            return null;
        }
    }

    public async Task<List<AuditSectionModel>> GetByAuditIdAsync(Guid auditId)
    {
        try
        {
            // Reads the per-audit sections through GetByIdAsync with a list type, so the whole
            // response body is deserialized as one list rather than through GetAllAsync.
            return await restService.GetByIdAsync<List<AuditSectionModel>>($"auditsection/sections/{auditId}");
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(GetByAuditIdAsync));
            return null;
        }
    }

    public async Task<AuditSectionUpdateModel> GetByIdAsync(Guid id)
    {
        try
        {
            // A single section comes back as the update model, not AuditSectionModel.
            return await restService.GetByIdAsync<AuditSectionUpdateModel>($"auditsection/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(GetByIdAsync));
            return null;
        }
    }

    public async Task<AuditSectionModel> PostAsync(AuditSectionUpdateModel model)
    {
        try
        {
            // Posts the update model and reads the response as AuditSectionModel.
            return await restService.PostAsync<AuditSectionModel, AuditSectionUpdateModel>("auditsection", model);
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(PostAsync));
            return null;
        }
    }

    public async Task<AuditSectionUpdateModel> PutAsync(Guid id, AuditSectionUpdateModel model)
    {
        try
        {
            // Returns the server's copy in place of the argument; the caller's reference is
            // unaffected.
            model = await restService.PutAsync<AuditSectionUpdateModel>($"auditsection/{id}", model);
            return model;
        }
        catch (Exception ex)
        {
            LogException(ex, nameof(PutAsync));
            return null;
        }
    }
}
