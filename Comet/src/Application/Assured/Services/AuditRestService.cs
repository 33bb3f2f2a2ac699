/*
 * Wraps the audit endpoints of the REST API: each public method builds a path under "audit", calls
 * the shared REST service and returns its result. Every call sits in a try/catch that logs the
 * exception through the base class. On error it returns null, false or nothing instead of
 * throwing, so callers must treat those values as failure. Fetching one audit by id also handles a
 * 403 Forbidden response by sending the user to the access-denied page.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Extensions;
using Comet.Model.Action;
using Comet.Model.Audit;
using Comet.Model.AuditLog;
using Comet.Model.Models.AutoSaveTextField;
using Comet.RestServices.Interfaces;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Microsoft.Extensions.Logging;

namespace Comet.Application.Assured.Services;

public class AuditRestService : RestServiceBase, IAuditRestService, ITransientService
{
    private readonly IRestService restService;
    private readonly INavigationUiService navigation;
    private readonly PageDataTransfer pageDataTransfer;

    /// <summary>
    /// Base path segment. Most endpoints append a sub-path and an id, as in audit/archive/{id}.
    /// </summary>
    const string url = "audit";

    public AuditRestService(IRestService restService,
        ILogger<AuditRestService> logger,
        INavigationUiService navigation,
        PageDataTransfer pageDataTransfer) : base(logger)
    {
        this.restService = restService;
        this.navigation = navigation;
        this.pageDataTransfer = pageDataTransfer;
    }

    /// <summary>
    /// Archiving is requested with a GET to audit/archive/{id}. The method returns the audit the
    /// server sends back, or null on any error.
    /// </summary>
    public async Task<AuditModel> ArchiveAudit(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<AuditModel>(url + "/archive/" + id);
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    /// <summary>
    /// Returns false on error, which callers cannot tell apart from a real "not a parent" answer.
    /// </summary>
    public async Task<bool> CheckIfParent(Guid auditId)
    {
        try
        {
            return await restService.GetByIdAsync<bool>(url + "/isparent/" + auditId);
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return false;
    }

    /// <summary>
    /// Follows the same false-on-error rule as CheckIfParent, against the parentcandelete endpoint.
    /// </summary>
    public async Task<bool> CheckIfParentCanDelete(Guid auditId)
    {
        try
        {
            return await restService.GetByIdAsync<bool>($"{url}/parentcandelete/{auditId}");
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return false;
    }

    /// <summary>
    /// Returns the REST service's result for deleting audit/{id}, or false if the call throws.
    /// </summary>
    public async Task<bool> DeleteAsync(Guid id)
    {
        try
        {
            return await restService.DeleteAsync(url, id);
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return false;
    }

    /// <summary>
    /// The reset endpoint returns an audit, but the result is discarded. Errors are only logged, so
    /// a caller awaiting this cannot learn whether the reset happened.
    /// </summary>
    public async Task ResetAsync(Guid id)
    {
        try
        {
            await restService.GetByIdAsync<AuditModel>(url + "/reset/" + id);
        }
        catch (Exception e)
        {
            LogException(e);
        }
    }

    public async Task<byte[]> GenerateReport(Guid auditId, bool draft)
    {
        try
        {
            // The draft flag is written into the query with bool formatting, which gives for
            // example audit/report/{id}?draft=True.
            var report = await restService.ReadByteAsyncById($"{url}/report/{auditId}?draft={draft}");

            return report;
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<byte[]> GenerateTermsOfReferenceReport(Guid auditId)
    {
        try
        {
            var report = await restService.ReadByteAsyncById($"{url}/report/tor/{auditId}");

            return report;
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    /// <summary>
    /// Returns null rather than an empty list on failure, so callers must null-check before
    /// enumerating. The other list methods below follow the same rule.
    /// </summary>
    public async Task<List<AuditModel>> GetAllAsync()
    {
        try
        {
            return await restService.GetAllAsync<AuditModel>(url);
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<List<AuditModel>> GetAllDashboardAsync()
    {
        try
        {
            return await restService.GetAllAsync<AuditModel>(url + "/dashboard");
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }
    
    public async Task<List<AuditGanttModel>> GetAllGanttAsync()
    {
        try
        {
            return await restService.GetAllAsync<AuditGanttModel>(url + "/gantt");
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<AuditModel> GetByIdAsync(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<AuditModel>(url + "/" + id);
        }
        catch (HttpRequestException e) when (e.StatusCode == HttpStatusCode.Forbidden)
        {
            // Navigation is triggered before logging, and the method still returns null, so the
            // caller keeps running after the redirect starts.
            HandleAccessDeniedRedirect(pageDataTransfer);

            LogException(e);
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }
    
    public async Task<List<AuditModel>> GetArchivedInvestigations()
    {
        try
        {
            return await restService.GetAllAsync<AuditModel>(url + "/archived");
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<List<AuditModel>> GetDeletedAudits()
    {
        try
        {
            return await restService.GetAllAsync<AuditModel>(url + "/deleted");
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<AuditModel> PostAsync(AuditModel model)
    {
        try
        {
            return await restService.PostAsync<AuditModel, AuditModel>(url, model);
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<AuditModel> PutAsync(Guid id, AuditModel model)
    {
        try
        {
            model = await restService.PutAsync<AuditModel>(url + "/" + id, model);

            return model;
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<AuditModel> GetAuditFromFindingId(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<AuditModel>($"{url}/by-finding/{id}");
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<List<AuditLogModel>> GetAuditLogByAuditId(Guid auditId)
    {
        try
        {
            // Uses a literal "audit" prefix, which has the same value as the url constant.
            return await restService.GetAllAsync<AuditLogModel>($"audit/auditlog/{auditId}");
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<AuditModel> ToggleAuditDeleted(Guid auditId)
    {
        try
        {
            // Uses GetAsync rather than GetByIdAsync, unlike the other single-audit calls.
            return await restService.GetAsync<AuditModel>($"{url}/toggledeleted/{auditId}");
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    public async Task<bool> UpdateAuditByFieldAsync(Guid auditId, AutoSaveFieldModel model)
    {
        try
        {
            // Returns the REST service's boolean result for the field update, or false if the call
            // throws.
            return await restService.PostAsync($"{url}/byfield/{auditId}", model, true);
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return false;
    }

    public async Task<AuditModel> GetByIdForInvestigationWorkflowAsync(Guid id)
    {
        try
        {
            return await restService.GetByIdAsync<AuditModel>($"{url}/forinvestigation/{id}");
        }
        catch (Exception e)
        {
            LogException(e);
        }

        return null;
    }

    /// <summary>
    /// Stores the description on the shared PageDataTransfer before navigating. GetByIdAsync passes
    /// nothing, so the description stays at its default of null.
    /// </summary>
    private void HandleAccessDeniedRedirect(PageDataTransfer pageDataTransfer, string description = null)
    {
        pageDataTransfer.SetDescription(description);

        navigation.NavigateToAccessDenied();
    }
}
