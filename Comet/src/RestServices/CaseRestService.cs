/*
 * Client-side gateway to the "case" API. It reads a case and its snapshots, report and audit log;
 * creates, archives, deletes and updates cases; and lists them by page or by requested fields.
 * Each method awaits one IRestService call and logs any exception through the base class,
 * returning null, false or an empty page so the UI gets a value instead of an exception.
 * GetCaseById alone reacts to a specific failure: a 403 response sets a flag on the shared
 * PageDataTransfer and navigates to the access-denied page through HandleAccessDeniedRedirect. The
 * navigation service and PageDataTransfer are used only on that path.
 */
using Comet.Model;
using Comet.Model.AuditLog;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Model.Models.QuestionSet;
using Comet.Model.Models.Case;
using Comet.Model.Models.AutoSaveTextField;
using System.Net;
using Comet.Model.RiskMatrixScoreLocation;
using Microsoft.Extensions.Logging;
using Comet.Model.RiskMatrix;
using Comet.Shared.Services.Interfaces;
using Comet.Model.RamAdminAuditLog;
using Comet.Shared.Abstractions;

namespace Comet.RestServices;

public class CaseRestService : RestServiceBase, ICaseRestService, ITransientService
{
    private readonly IRestService restService;
    private readonly INavigationUiService navigation;
    /// <summary>
    /// Shared page state object; the 403 path writes IsIncidentManagement and the description into
    /// it, so both are set before the access-denied page is shown.
    /// </summary>
    private readonly PageDataTransfer pageDataTransfer;
    /// <summary>
    /// Route prefix; several methods use the literal "case" instead, which gives the same text.
    /// </summary>
    private const string url = "case";

    public CaseRestService(IRestService restService, INavigationUiService navigation, PageDataTransfer pageDataTransfer, ILogger<CaseRestService> logger) : base(logger)
    {
        this.restService = restService;
        this.navigation = navigation;
        this.pageDataTransfer = pageDataTransfer;
    }

    public async Task<CaseModel> GetCaseById(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<CaseModel>($"{url}/{id}");
        }
        catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.Forbidden)
        {
            // Set before redirecting so the flag is already on the shared object when navigation
            // happens; this forbidden case is not logged.
            pageDataTransfer.IsIncidentManagement = true;
            HandleAccessDeniedRedirect(pageDataTransfer);
            return null;
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<List<CaseModel>> GetCasesForCharts()
    {
        try
        {
            return await restService.GetAllAsync<CaseModel>("case/cases");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<byte[]> GetCaseReportById(Guid caseId)
    {
        try
        {
            return await restService.ReadByteAsyncById($"{url}/report/{caseId}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<RiskMatrixCaseSnapshotModel> GetRiskMatrixCaseSnapshot(Guid caseId)
    {
        try
        {
            return await restService.GetAsync<RiskMatrixCaseSnapshotModel>($"{url}/risk-matrix/{caseId}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }


    /// <summary>
    /// Takes no case id, unlike GetRiskMatrixCaseSnapshot; the route is the fixed
    /// "case/risk-matrix-update".
    /// </summary>
    public async Task<RiskMatrixCaseSnapshotModel> GetRiskMatrixSnapshotModel()
    {
        try
        {
            return await restService.GetAsync<RiskMatrixCaseSnapshotModel>($"case/risk-matrix-update");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<RamAdminAuditLogModel> GetLatestRamAuditLog()
    {
        try
        {
            return await restService.GetAsync<RamAdminAuditLogModel>($"case/ramauditlog");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }



    public async Task<CaseModel> CreateCase(CreateCaseModel caseModel)
    {
        try
        {
            return await restService.PostAsync<CaseModel>("case", caseModel);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Sends the request through restService.DeleteAsync with the "case" route and the id. Failures
    /// are only logged, so the caller gets no signal of them.
    /// </summary>
    public async Task ToggleDeleteCase(Guid id)
    {
        try
        {
            await restService.DeleteAsync("case", id);
        }
        catch (Exception ex)
        {
            LogException(ex);
        }
    }

    public async Task<CaseModel> ArchiveCase(Guid id)
    {
        try
        {
            // Archiving goes through GetByIdAsync on "case/archive/{id}" and returns the resulting
            // case, or null on failure.
            return await restService.GetByIdAsync<CaseModel>($"{url}/archive/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }
    public async Task<AdditionalDetailsCaseSnapshotModel> GetCaseAdditionalDetailsSnapshot(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<AdditionalDetailsCaseSnapshotModel>($"{url}/additional-details/{id}");
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<PagedModel<CaseModel>> GetPagedCases(PagedRequestModel request)
    {
        try
        {
            // On failure returns an empty page rather than null, so callers can enumerate Items
            // without a null check; the other PagedModel members keep their defaults.
            return await restService.PostAsync<PagedModel<CaseModel>>("case/paged", request);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return new PagedModel<CaseModel> { Items = new List<CaseModel>() };
        }
    }

    public async Task<List<CaseModel>> GetCaseFieldListAsync(FieldRequestModel request)
    {
        try
        {
            // Posts the request body to "case/fields" and expects a list of cases back; returns
            // null on failure, unlike GetPagedCases.
            return await restService.PostAsync<List<CaseModel>>("case/fields", request);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CaseModel> PutAsync(Guid caseId, CaseUpdateModel caseModel)
    {
        try
        {
            return await restService.PutAsync<CaseModel>($"{url}/{caseId}", caseModel);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CaseModel> UpdateCaseRiskRating(Guid caseId, RiskMatrixScoreLocationModel score)
    {
        try
        {
            // Sends only the score location as the body, with the case id in the path, and reads
            // the response as a CaseModel.
            return await restService.PutAsync<CaseModel>($"{url}/{caseId}/riskrating", score);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<CaseModel> UpdateCaseRiskMatrixSnapshot(Guid caseId, RiskMatrixCaseSnapshotModel riskMatrix)
    {
        try
        {
            return await restService.PutAsync<CaseModel>($"{url}/{caseId}/ramsnapshot", riskMatrix);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return null;
        }
    }

    public async Task<PagedModel<AuditLogModel>> GetCaseAuditLogByCaseId(PagedRequestModel request, Guid caseId)
    {
        try
        {
            // The paging request goes in the body and the case id in the path; like GetPagedCases,
            // it falls back to an empty page.
            return await restService.PostAsync<PagedModel<AuditLogModel>>($"{url}/auditlog/{caseId}", request);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return new PagedModel<AuditLogModel>() { Items =  new List<AuditLogModel>() };
        }
    }

    public async Task<bool> UpdateCaseByFieldAsync(Guid caseId, AutoSaveFieldModel model)
    {
        try
        {
            // Uses the non-generic PostAsync overload, which yields a bool; the true argument is
            // passed through as given, and any exception maps to false.
            return await restService.PostAsync($"{url}/byfield/{caseId}", model, true);
        }
        catch (Exception ex)
        {
            LogException(ex);
            return false;
        }
    }

    /// <summary>
    /// description defaults to null, so the GetCaseById path passes a null description to
    /// SetDescription.
    /// </summary>
    private void HandleAccessDeniedRedirect(PageDataTransfer pageDataTransfer, string description = null)
    {  
        // If it's Access Denied it should be user has no access role to case page (unassigned to user, etc) hence, redirect to accessdenied page
        pageDataTransfer.SetDescription(description); //Set the description before redirecting to accessdenied page
        navigation.NavigateToAccessDenied();
    }

}
