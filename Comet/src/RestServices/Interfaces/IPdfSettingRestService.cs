/*
 * Asynchronous contract for PDF report settings and system settings. It covers the settings audit
 * log, report template upload, sending action notifications, and key-value setting updates.
 */
using Comet.Model.AuditLog;
using Comet.Model.Models.Paging;
using Comet.Model.Models.Setting;
using Comet.Model.PdfSetting;
using Comet.Shared.Abstractions;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IPdfSettingRestService : ITransientService
    {
        Task<List<PdfSettingModel>> GetAllAsync();
        Task<PagedModel<AuditLogModel>> GetSystemSettingsAuditLogs(PagedRequestModel request);
        /// <summary>
        /// Takes the file as multipart form content together with a numeric report type.
        /// </summary>
        Task<PdfSettingModel> UploadReportTemplate(MultipartFormDataContent content, int reportType);
        Task SendActionNotifications();
        Task<SettingCollection> GetSettings();
        /// <summary>
        /// Takes setting names mapped to new values and returns a SettingCollection.
        /// </summary>
        Task<SettingCollection> PutValues(IDictionary<string, string> updatedValues);
    }
}
