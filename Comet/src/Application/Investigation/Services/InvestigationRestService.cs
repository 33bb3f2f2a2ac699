/*
 * Wraps the investigation endpoints of a REST client so UI code can call them as typed async
 * methods. Each public method builds a relative URL, makes one call on the injected client and, on
 * any exception, returns null (or false, or nothing for the delete) instead of throwing, so
 * callers must check for those results. Most failures are only logged through the base class. The
 * three report downloads also show a toast through it. Loading a single investigation turns a 403
 * response into navigation to the access-denied page.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Model.AuditLog;
using Comet.Model.Investigation;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Model.Models.Investigation;
using Comet.Model.Models.Paging;
using Comet.Services;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Microsoft.Extensions.Logging;
using System.Net;

namespace Comet.Application.Investigation.Services;

/// <summary>
/// Holds only the dependencies set in the constructor, so calls share no state beyond what those
/// injected services keep themselves.
/// </summary>
public class InvestigationRestService : RestServiceBase, IInvestigationRestService, ITransientService
{
    private readonly Comet.Services.Interface.IRestService restService;
    private readonly Comet.Services.Interface.IToastUiService toastUiService;
    private readonly INavigationUiService navigation;
    /// <summary>
    /// Used only by the access-denied redirect, which stores a description here before navigating.
    /// </summary>
    private readonly PageDataTransfer pageDataTransfer;

    public InvestigationRestService(
        Comet.Services.Interface.IRestService restService,
        ILogger<InvestigationRestService> logger,
        Comet.Services.Interface.IToastUiService toastUiService,
        INavigationUiService navigation,
        PageDataTransfer pageDataTransfer)
        : base(logger)
    {
        this.restService = restService;
        this.toastUiService = toastUiService;
        this.pageDataTransfer = pageDataTransfer;
        this.navigation = navigation;
    }

    /// <summary>
    /// Sends the archive request as a GET by id and returns the investigation read back from the
    /// response. Any exception is discarded and null is returned.
    /// </summary>
    public async Task<InvestigationModel> ArchiveInvestigation(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<InvestigationModel>($"investigation/archive/{id}");
        }
        catch (Exception)
        {
            return default;
        }
    }

    public async Task<InvestigationModel> RestoreInvestigation(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<InvestigationModel>($"investigation/restore/{id}");
        }
        catch (Exception)
        {
            return default;
        }
    }

    /// <summary>
    /// Both ids are positional path segments, e.g. investigation/assign/{investigationId}/{userId},
    /// so swapping the arguments sends the user id where the investigation id is expected.
    /// </summary>
    public async Task<InvestigationModel> AssignUser(Guid investigationId, Guid userId)
    {
        try
        {
            return await restService.GetByIdAsync<InvestigationModel>($"investigation/assign/{investigationId}/{userId}");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    /// <summary>
    /// Closes through a PUT with the update model as the body and returns the investigation read
    /// from the response, or null after logging a failure.
    /// </summary>
    public async Task<InvestigationModel> CloseInvestigation(Guid id, InvestigationUpdateModel model)
    {
        try
        {
            //send the post and return the response
            return await restService.PutAsync<InvestigationModel>($"investigation/close/{id}", model);
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    /// <summary>
    /// Returns the raw document bytes. Null means the call failed, so callers must not treat a null
    /// array as an empty file.
    /// </summary>
    public async Task<byte[]> DownloadDocument(Guid id)
    {
        try
        {
            return await restService.ReadByteAsyncById($"investigation/document/{id}");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    /// <summary>
    /// The audit id goes in the path and the finding ids go in the POST body. An empty list is sent
    /// as it is, with no local check.
    /// </summary>
    public async Task<InvestigationModel> FromFindingPostAsync(Guid auditId, List<Guid> findings)
    {
        try
        {
            return await restService.PostAsync<InvestigationModel>($"investigation/fromfinding/{auditId}", findings);
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<byte[]> GenerateReport(Guid investigationId, bool draft)
    {
        try
        {
            var url = $"investigation/report/{investigationId}";
            // With draft true the URL becomes investigation/report/{id}?draft=true. With false no
            // query string is added at all, rather than draft=false.
            url = draft ? url + "?draft=true" : url;

            return await restService.ReadByteAsyncById(url, false);
        }
        catch (Exception error)
        {
            //log the exception and inform the user
            HandleError("Unable to generate the report.", error, toastUiService);

            return default;
        }
    }

    /// <summary>
    /// Handles errors the same way as GenerateReport, but this endpoint takes no draft flag.
    /// </summary>
    public async Task<byte[]> GenerateSummaryReport(Guid investigationId)
    {
        try
        {
            return await restService.ReadByteAsyncById($"investigation/summaryreport/{investigationId}", false);
        }
        catch (Exception error)
        {
            //log the exception and inform the user
            HandleError("Unable to generate the report.", error, toastUiService);

            return default;
        }
    }

    /// <summary>
    /// Same draft query rule and error toast as GenerateReport, aimed at the lite report endpoint.
    /// </summary>
    public async Task<byte[]> GenerateCometLiteReport(Guid investigationId, bool draft)
    {
        try
        {
            var url = $"investigation/litereport/{investigationId}";
            url = draft ? url + "?draft=true" : url;

            return await restService.ReadByteAsyncById(url, false);
        }
        catch (Exception error)
        {
            //log the exception and inform the user
            HandleError("Unable to generate the report.", error, toastUiService);

            return default;
        }
    }

    public async Task<List<InvestigationModel>> GetAllAsync()
    {
        try
        {
            return await restService.GetAllAsync<InvestigationModel>("investigation");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    /// <summary>
    /// The flag is interpolated with bool.ToString, so the query reads
    /// includeDeletedInvestigations=True or includeDeletedInvestigations=False. The paging request
    /// travels in the POST body.
    /// </summary>
    public async Task<PagedModel<InvestigationTableRowModel>> GetPagedInvestigations(PagedRequestModel request, bool includeDeletedInvestigations)
    {
        try
        {
            //send the post and return the response
            return await restService.PostAsync<PagedModel<InvestigationTableRowModel>>($"investigation/dashboard?includeDeletedInvestigations={includeDeletedInvestigations}", request);
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    /// <summary>
    /// Uses the same deleted-investigation query flag as the paged dashboard, but the response is a
    /// plain list of rows for the requested fields rather than a paged model.
    /// </summary>
    public async Task<List<InvestigationTableRowModel>> GetInvestigationFieldListAsync(FieldRequestModel request, bool includeDeletedInvestigations)
    {
        try
        {
            //send the post and return the response
            return await restService.PostAsync<List<InvestigationTableRowModel>>($"investigation/dashboard/fields?includeDeletedInvestigations={includeDeletedInvestigations}", request);
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    /// <summary>
    /// Unlike the dashboard field list, this endpoint takes no deleted-investigation flag.
    /// </summary>
    public async Task<List<InvestigationTableRowModel>> GetUnassignedInvestigationFieldListAsync(FieldRequestModel request)
    {
        try
        {
            //send the post and return the response
            return await restService.PostAsync<List<InvestigationTableRowModel>>("investigation/unassigned/fields", request);
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<List<InvestigationModel>> GetAllClosedAsync()
    {
        try
        {
            return await restService.GetAllAsync<InvestigationModel>("investigation/closed");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<List<InvestigationTableRowModel>> GetArchivedInvestigations()
    {
        try
        {
            return await restService.GetAllAsync<InvestigationTableRowModel>("investigation/archived");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<List<AuditLogModel>> GetAuditLogByInvestigationId(Guid investigationId)
    {
        try
        {
            return await restService.GetAllAsync<AuditLogModel>($"investigation/auditlog/{investigationId}");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<List<InvestigationModel>> GetByAuditId(Guid auditId)
    {
        try
        {
            return await restService.GetAllAsync<InvestigationModel>($"investigation/byaudit/{auditId}");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<InvestigationModel> GetByIdAsync(Guid id)
    {
        try
        {
            var investigation = await restService.GetByIdAsync<InvestigationModel>($"investigation/{id}");

            // If the response yields null without an exception, an error toast is shown and null
            // is still returned to the caller.
            if(investigation == null)
            {
                toastUiService.ShowError("Warning", "A unexpected error occurred loading/re-loading the Investigation.  Please contact support.");
            }

            return investigation;
        }
        catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.Forbidden)
        {
            // Only an HttpRequestException with status 403 reaches here, because of the when
            // filter. It redirects without logging. Any other status code or exception falls
            // through to the general catch below and is only logged.
            HandleAccessDeniedRedirect(pageDataTransfer);
            return default;
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    /// <summary>
    /// Returns the response as a plain string, not deserialized into a model.
    /// </summary>
    public async Task<string> GetDocumentType(Guid id)
    {
        try
        {
            return await restService.GetAsync($"investigation/document/type/{id}");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<List<InvestigationModel>> GetOpenInvestigations()
    {
        try
        {
            return await restService.GetAllAsync<InvestigationModel>("investigation/open");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<InvestigationUpdateModel> GetUpdateModelByIdAsync(Guid id, bool includeDraft)
    {
        try
        {
            // includeDraft is written into the query string as True or False, the same way as the
            // dashboard flags.
            return await restService.GetByIdAsync<InvestigationUpdateModel>($"investigation/{id}?includeDraft={includeDraft}");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<PagedModel<InvestigationTableRowModel>> GetPagedUnassignedInvestigations(PagedRequestModel request)
    {
        try
        {
            //send the post and return the response
            return await restService.PostAsync<PagedModel<InvestigationTableRowModel>>("investigation/unassigned", request);
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<InvestigationModel> PostAsync(InvestigationUpdateModel model)
    {
        try
        {
            //send the post and return the response
            return await restService.PostAsync<InvestigationModel, InvestigationUpdateModel>("investigation", model);
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<InvestigationModel> PostCometLiteAsync(InvestigationCometLiteUpdateModel model)
    {
        try
        {
            return await restService.PostAsync<InvestigationModel, InvestigationCometLiteUpdateModel>("investigation/CometLite", model);
        }
        catch (Exception error)
        {
            // Log exception
            LogException(error);
            return default;
        }
    }

    /// <summary>
    /// Both PutAsync overloads send to the same investigation/{id} URL. They differ only in the
    /// body type, and both read back an InvestigationModel.
    /// </summary>
    public async Task<InvestigationModel> PutAsync(Guid id, InvestigationModel model)
    {
        try
        {
            //send the post and return the response
            return await restService.PutAsync<InvestigationModel>($"investigation/{id}", model);
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<InvestigationModel> PutAsync(Guid id, InvestigationUpdateModel model)
    {
        try
        {
            //send the post and return the response
            return await restService.PutAsync<InvestigationModel>($"investigation/{id}", model);
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<InvestigationModel> UploadFile(Guid id, MultipartFormDataContent content)
    {
        try
        {
            // The multipart content is passed through unchanged, with recordCheckOut set on the
            // client call. On failure the exception is discarded and null is returned.
            return await restService.PostFileAsync<InvestigationModel>($"investigation/uploadfile/{id}", content, recordCheckOut: true);
        }
        catch (Exception)
        {
            return default;
        }
    }

    /// <summary>
    /// Returns nothing, so a failed delete shows up only in the log. The caller's await completes
    /// normally either way.
    /// </summary>
    public async Task DeleteInvestigation(Guid id)
    {
        try
        {
            await restService.DeleteAsync($"investigation", id);
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);
        }
    }

    public async Task<List<DashboardCategoryModel>> GetReport()
    {
        try
        {
            return await restService.GetAsync<List<DashboardCategoryModel>>($"investigation/dashboardreport");
        }
        catch (Exception error)
        {
            //log the exception
            LogException(error);

            return default;
        }
    }

    public async Task<List<IncidentTypeConstant.IncidentType>> GetIncidentTypesForUserAsync(bool isFromAudit)
    {
        try
        {
            // isFromAudit is sent as a query flag formatted True or False, and the response is
            // read as a list of incident type constants.
            return await restService.GetAsync<List<IncidentTypeConstant.IncidentType>>($"investigation/incidenttypesforuser?isFromAudit={isFromAudit}");
        }
        catch (Exception ex)
        {
            // Log exception
            LogException(ex);
            return default;
        }
    }

    /// <summary>
    /// Returns the boolean the client reports for the field save. False therefore covers both a
    /// save reported as unsuccessful and any thrown exception, which is logged.
    /// </summary>
    public async Task<bool> UpdateInvestigationByFieldAsync(Guid id, AutoSaveFieldModel model)
    {
        try
        {
            return await restService.PostAsync($"investigation/byfield/{id}", model, true);
        }
        catch (Exception error)
        {
            LogException(error);
            return false;
        }
    }

     /// <summary>
     /// description defaults to null and the only caller passes none, so SetDescription receives
     /// null. It is set before NavigateToAccessDenied runs, so the value is already stored when
     /// navigation starts.
     /// </summary>
     private void HandleAccessDeniedRedirect(PageDataTransfer pageDataTransfer, string description = null)
    {
        pageDataTransfer.SetDescription(description);
        navigation.NavigateToAccessDenied();
    }
}
