/*
 * Wraps the audit section question finding endpoints. Each method calls the shared REST service
 * under the "auditSectionQuestionFinding" path and returns the model it receives. Failures are
 * caught, logged through the base class and turned into a null return, or into nothing for
 * DeleteAsync. Besides create, read, update and delete, it can remove a finding from an
 * investigation and fetch a finding's details model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Models.AuditSectionQuestionFinding;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.Application.Assured.Services;

public class AuditSectionQuestionFindingRestService : RestServiceBase, IAuditSectionQuestionFindingRestService, ITransientService
{
    private readonly IRestService restService;
    private readonly string url = "auditSectionQuestionFinding";

    public AuditSectionQuestionFindingRestService(IRestService restService,
        ILogger<AuditSectionQuestionFindingRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    /// <summary>
    /// Errors are only logged and the method returns no result, so a caller cannot tell whether the
    /// delete succeeded.
    /// </summary>
    public async Task DeleteAsync(Guid id)
    {
        try
        {
            await restService.DeleteAsync(url, id);
        }
        catch (Exception e)
        {
            LogException(e);
        }
    }

    /// <summary>
    /// Returns null, not an empty list, when the request fails.
    /// </summary>
    public async Task<List<AuditSectionQuestionFindingModel>> GetAllAsync()
    {
        try
        {
            var result = await restService.GetAllAsync<AuditSectionQuestionFindingModel>(url ?? "");

            return result;
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<AuditSectionQuestionFindingModel> GetByIdAsync(Guid id)
    {
        try
        {
            var result = await restService.GetByIdAsync<AuditSectionQuestionFindingModel>($"{url}/{id}");

            return result;
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<AuditSectionQuestionFindingModel> PostAsync(AuditSectionQuestionFindingModel model)
    {
        try
        {
            // Returns the model the server sends back, not the one passed in, or null on failure.
            model = await restService.PostAsync<AuditSectionQuestionFindingModel>(url ?? "", model);

            return model;
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<AuditSectionQuestionFindingModel> PutAsync(Guid id, AuditSectionQuestionFindingModel model)
    {
        try
        {
            var result = await restService.PutAsync<AuditSectionQuestionFindingModel>($"{url}/{id}", model);

            return result;
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<AuditSectionQuestionFindingModel> RemoveFindingFromInvestigation(Guid id)
    {
        try
        {
            // Removal is requested with a GET to removefinding/{id}. The method returns the
            // finding the server sends back, or null on error.
            var finding = await restService.GetByIdAsync<AuditSectionQuestionFindingModel>($"{url}/removefinding/{id}");

            return finding;
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<FindingDetailsModel> GetFindingDetails(Guid id)
    {
        try
        {
            // Details use their own FindingDetailsModel type and the findingdetails path instead
            // of the finding model.
            var model = await restService.GetByIdAsync<FindingDetailsModel>($"{url}/findingdetails/{id}");

            return model;
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }
}
