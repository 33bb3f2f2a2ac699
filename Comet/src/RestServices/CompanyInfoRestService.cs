/*
 * Reads and writes company information records on the "CompanyInfo" route through the shared rest
 * service. Besides list, get-by-id, create and update, GetCompanyInfoAsync reads the full list and
 * keeps only its first item. Failures are logged and return null.
 */
using Comet.Model.CompanyInfo;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class CompanyInfoRestService : RestServiceBase, ICompanyInfoRestService, ITransientService
{
    private readonly IRestService restService;
    /// <summary>
    /// Capitalized route prefix, unlike the lowercase prefixes of the other services; it is sent
    /// with its capital letters as written.
    /// </summary>
    private readonly string url = "CompanyInfo";

    public CompanyInfoRestService(IRestService restService, ILogger<CompanyInfoRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    public async Task<IEnumerable<CompanyInfoModel>> GetAllAsync()
    {
        try
        {
            return await restService.GetAllAsync<CompanyInfoModel>(url);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CompanyInfoUpdateModel> GetByIdAsync(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<CompanyInfoUpdateModel>($"{url}/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CompanyInfoModel> PostAsync(CompanyInfoUpdateModel model)
    {
        try
        {
            return await restService.PostAsync<CompanyInfoModel, CompanyInfoUpdateModel>(this.url, model);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CompanyInfoUpdateModel> PutAsync(Guid id, CompanyInfoUpdateModel model)
    {
        try
        {
            
            return await restService.PutAsync<CompanyInfoUpdateModel>($"{url}/{id}", model);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CompanyInfoModel> GetCompanyInfoAsync()
    {
        try
        {
            var models = await restService.GetAllAsync<CompanyInfoModel>(this.url);
            // Takes the first item in the order received. An empty list yields null from
            // FirstOrDefault, the same value a failed call returns, so callers cannot tell the two
            // apart.
            return models.FirstOrDefault();
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }
}
