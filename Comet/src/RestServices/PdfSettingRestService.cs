/*
 * Client for the "pdfsetting" routes: listing PDF settings, paging system-settings audit logs,
 * uploading report templates, triggering action notifications, and reading or writing key-value
 * system settings. Most calls log exceptions through the base class and return null or nothing.
 * GetSettings and PutValues have no handler, so their failures reach the caller. Settings travel
 * as a string-to-string dictionary and come back wrapped in a SettingCollection.
 */
using Comet.RestServices.Interfaces;
using Comet.Model.AuditLog;
using Comet.Model.Models.Paging;
using Comet.Model.Models.Setting;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;
using PdfSetting = Comet.Model.PdfSetting;

namespace Comet.RestServices
{
    public class PdfSettingRestService : RestServiceBase, IPdfSettingRestService, ITransientService
    {
        private readonly IRestService restService;
        
        private readonly string url = "pdfsetting";
        public PdfSettingRestService(IRestService restService, ILogger<PdfSettingRestService> logger)
            : base(logger) => this.restService = restService;

        public async Task<List<PdfSetting.PdfSettingModel>> GetAllAsync()
        {
            try
            {
                return await this.restService.GetAllAsync<PdfSetting.PdfSettingModel>(url ?? "");
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<PagedModel<AuditLogModel>> GetSystemSettingsAuditLogs(PagedRequestModel request)
        {
            try
            {
                return await this.restService.PostAsync<PagedModel<AuditLogModel>>(url + "/systemsettingsauditlogs", request);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task<PdfSetting.PdfSettingModel> UploadReportTemplate(System.Net.Http.MultipartFormDataContent content, int reportType)
        {
            try
            {
                // The report type number is sent as the last path segment, and the caller-built
                // multipart content is sent as the body.
                return await restService.PostFileAsync<PdfSetting.PdfSettingModel>($"{url}/uploadreporttemplate/{reportType}", content, true);
            }
            catch (System.Exception e)
            {
                this.LogException(e);
                return null;
            }
        }

        public async Task SendActionNotifications()
        {
            try
            {
                // Posts with a null body. Any error is logged and swallowed, so the caller cannot
                // tell whether notifications were triggered.
                await restService.PostAsync(url + "/send-action-notifications", null, true);
            }
            catch (System.Exception e)
            {
                LogException(e);
            }
        }

        public async Task<SettingCollection> GetSettings() => new SettingCollection(await this.restService.GetAsync<Dictionary<string, string>>(url + "/settings"));

        public async Task<SettingCollection> PutValues(IDictionary<string, string> updatedValues)
        {
            // When the PUT reply is null, the settings are read back with a second GET, so the
            // returned collection still comes from the server. An exception in either call is not
            // caught here.
            var values = await this.restService.PutAsync<Dictionary<string, string>>(url + "/settings", updatedValues);

            if (values is null)
                values = await this.restService.GetAsync<Dictionary<string, string>>(url + "/settings");

            return new SettingCollection(values);
        }
    }
}
