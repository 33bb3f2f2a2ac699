using Comet.Model.Models.Setting;
using Comet.Model.PdfSetting;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for PDF report settings, templates and admin key/value settings.
    /// </summary>
    public interface IPdfSettingsUiService : IUiService
    {
        /// <summary>
        /// List of PDF setting models that are used for the current organization's PDFs.
        /// </summary>
        IObservable<List<PdfSettingModel>> PdfSettings { get; }
        /// <summary>
        /// Admin settings collection, filled by LoadAdminSettings.
        /// </summary>
        IObservable<SettingCollection> AdminSettings { get; }
        
        /// <summary>
        /// A call to load the PDF setting models for the current organization.
        /// Uses GET HTTP method to retrieve the values.
        /// </summary>
        /// <returns>A Task object.</returns>
        Task LoadSettings();
        /// <summary>
        /// Loads the admin settings into AdminSettings.
        /// </summary>
        Task LoadAdminSettings();

        /// <summary>
        /// Call to update the given report template on the server
        /// </summary>
        /// <returns>A Task object.</returns>
        Task UpdateReportTemplate(MultipartFormDataContent content, ReportTypeEnum.ReportType reportType);

        /// <summary>
        /// Calls API to trigger sending existing action notifications.
        /// </summary>
        Task SendActionNotifications();

        /// <summary>
        /// Returns the admin settings directly instead of pushing them to a stream.
        /// </summary>
        Task<SettingCollection> GetValues();
        /// <summary>
        /// Sends only the changed keys with their new values and returns the resulting full
        /// collection.
        /// </summary>
        Task<SettingCollection> UpdateValues(IDictionary<string, string> updatedValues);
    }
}
