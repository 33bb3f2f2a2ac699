/*
 * Starts an audit report download in the browser. It asks the audit REST service for the report
 * bytes, builds a file name and content type, and passes them to a JavaScript function through JS
 * interop. Whether the report is a draft depends on the audit's state. The PDF or Word format
 * comes from a setting read when the service is built.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Common.Constants;
using Comet.Common.Helpers;
using Comet.Common.Settings;
using Comet.Model.Audit;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;

namespace Comet.Application.Assured.Services;

public class AuditReportGenertorUiService : IAuditReportGenertorUiService, ITransientService
{
    private readonly IAuditStateUiService auditStateUiService;

    private readonly IAuditRestService auditRestService;
    private readonly IJSRuntime jsRuntime;
    private readonly ISystemClock clock;
    /// <summary>
    /// Read once from CurrentValue in the constructor, so a later settings change does not affect
    /// an instance already created.
    /// </summary>
    private readonly bool isReportPdf;
    /// <summary>
    /// Each format list holds the MIME type at index 0 and the file extension at index 1.
    /// </summary>
    private readonly List<string> wordDoc = new() { "application/msword", "docx" };
    private readonly List<string> pdf = new() { "application/pdf", "pdf" };

    public AuditReportGenertorUiService(
        IAuditStateUiService auditStateUiService,
        IAuditRestService auditRestService,
        IJSRuntime jsRuntime,
        IOptionsMonitor<CometSettings> cometSettings,
        ISystemClock clock)
    {
        this.auditStateUiService = auditStateUiService;
        this.auditRestService = auditRestService;
        this.jsRuntime = jsRuntime;
        this.clock = clock;
        isReportPdf = cometSettings.CurrentValue.ReportPdf;
    }

    public async Task DownloadReport(AuditModel audit)
    {
        var isDraft = GetIsDraft(audit);

        var report = await auditRestService.GenerateReport(audit.AuditId, isDraft);

        // GenerateReport returns null when its request fails. A null or empty byte array ends the
        // method without starting a download.
        if (report is null or {Length: 0})
        {
            return;
        }

        var format = isReportPdf ? this.pdf : this.wordDoc;
        
        var fileName = GetReportFileName(audit.Title, format, isDraft);

        await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = report, FileName = fileName, ContentType = format[0] });
    } 
    
    private bool GetIsDraft(AuditModel audit)
    {
        // A deleted audit, or one in any status other than Closed, gets a draft report.
        return audit.IsDeleted || audit.Status != AuditStatusEnum.Status.Closed;
    }

    private string GetReportFileName(string auditTitle, List<string> format, bool isDraft)
    {
        var now = clock.Now.ToString(FormatConstants.FileDateFormat);
        // Characters other than letters, digits and underscore are removed. For example, "Site A-1
        // Review" becomes "SiteA1Review", which gives COMET_Audit_SiteA1Review_<time>_Draft.pdf
        // for a draft PDF.
        var title = Regex.Replace(auditTitle, "[^a-zA-Z0-9_]+", string.Empty);
        var draft = isDraft ? "_Draft" : string.Empty;

        return $"COMET_Audit_{title}_{now}{draft}.{format[1]}";
    }
}
