/*
 * Fetches and creates case comments through the shared rest service, using literal "casecomment"
 * routes rather than a route field. Reads cover all comments, the comments of one case under
 * "get-by-case", and one comment by id. Creation posts a CaseCommentCreateModel and gets back a
 * CaseCommentModel. Any exception is logged and null is returned in its place.
 */
using Comet.Model.Models.CaseComment;
using Comet.RestServices.Intefaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;

namespace Comet.RestServices;

public class CaseCommentRestService : RestServiceBase, ICaseCommentRestService, ITransientService
{
    private readonly IRestService restService;

    public CaseCommentRestService(IRestService restService, ILogger<CaseCommentRestService> logger) : base(logger)
    {
        this.restService = restService;
    }

    /// <summary>
    /// Returns IEnumerable while GetAllByCaseAsync returns List, though both come from the same
    /// generic GetAllAsync call.
    /// </summary>
    public async Task<IEnumerable<CaseCommentModel>> GetAllAsync()
    {
        try
        {

            return await restService.GetAllAsync<CaseCommentModel>("casecomment");


        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<List<CaseCommentModel>> GetAllByCaseAsync(Guid caseId)
    {
        try
        {
            return await restService.GetAllAsync<CaseCommentModel>($"casecomment/get-by-case/{caseId}");

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CaseCommentModel> GetByIdAsync(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<CaseCommentModel>($"casecomment/{id}");

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CaseCommentModel> PostAsync(CaseCommentCreateModel model)
    {
        try
        {
            // The two type arguments let the request body type differ from the response type: the
            // create model goes out and a full comment model comes back.
            return await restService.PostAsync<CaseCommentModel, CaseCommentCreateModel>("casecomment", model);

        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }
}
