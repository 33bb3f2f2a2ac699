/*
 * Declares calls that get an embed token for a request and get the report settings for a report
 * name.
 */
using Comet.Model.Models.PowerBi;
using Comet.Shared.Abstractions;

namespace Comet.RestServices;

public interface IPowerBiRestService : ITransientService
{
   Task<EmbedTokenModel> GetEmbedToken(EmbedTokenRequest request);

   Task<PowerBiReportSettingsModel> GetPowerBiReportSettings(string reportName);
}
