/*
 * Fetches Power BI embed tokens and per-report settings from the "powerbi" routes through
 * IRestService. Neither method catches exceptions, so request failures reach the caller unchanged.
 */
using Comet.Model.Models.PowerBi;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Policy;
using System.Security.Cryptography;
using System.Threading.Tasks;
using static System.Net.WebRequestMethods;
using System.Net.NetworkInformation;
using Comet.Services.Interface;

namespace Comet.RestServices
{
    public class PowerBiRestService : IPowerBiRestService, ITransientService
    {
        private const string url = "powerbi";
        private readonly IRestService restService;

        public PowerBiRestService(IRestService restService)
        {
            this.restService = restService;
        }

        public async Task<EmbedTokenModel> GetEmbedToken(EmbedTokenRequest request)
        {
            // The workspace id, report id and role are interpolated directly into the query string
            // of a GET to powerbi/token.
            return await this.restService.GetAsync<EmbedTokenModel>($"{url}/token?workspaceId={request.WorkspaceId}&reportId={request.ReportId}&role={request.Role}");
        }

        public async Task<PowerBiReportSettingsModel> GetPowerBiReportSettings(string reportName)
        {
            // The report name is appended to "powerbi/report/" as the final path segment.
            return await this.restService.GetAsync<PowerBiReportSettingsModel>("powerbi/report/" + reportName);
        }
    }
}
