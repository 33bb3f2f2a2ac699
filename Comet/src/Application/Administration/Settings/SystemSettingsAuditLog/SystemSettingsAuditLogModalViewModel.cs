/*
 * Gives the audit log dialog its data source by passing each paged request straight to the PDF
 * settings REST service and returning that page unchanged.
 */
using Comet.Model.AuditLog;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Administration.Settings.SystemSettingsAuditLog;

public class SystemSettingsAuditLogModalViewModel : ViewModelBase
{
    private readonly IPdfSettingRestService pdfSettingRestService;

    public SystemSettingsAuditLogModalViewModel(IPdfSettingRestService pdfSettingRestService)
    {
        this.pdfSettingRestService = pdfSettingRestService;
    }

    public async Task<PagedModel<AuditLogModel>> GetPagedSystemSettingsLogs(PagedRequestModel request)
    {
        return await pdfSettingRestService.GetSystemSettingsAuditLogs(request);
    }
}
