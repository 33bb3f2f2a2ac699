/*
 * Wraps the PDF setting REST calls for the UI and keeps two kinds of state. The first is a pair of
 * replayed streams for the PDF settings list and the admin settings. The second is a lazily filled
 * cache of the setting collection. Load methods fetch data and push it to a stream, so subscribers
 * that join later still get the last value. UpdateReportTemplate uploads a template and then
 * reloads the list. GetValues serves the cache, and UpdateValues empties it so the next read goes
 * back to the server.
 */
using Comet.Model.Models.Setting;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using Comet.Model.PdfSetting;

namespace Comet.Services;

public class PdfSettingsUiService : IPdfSettingsUiService, IUiService
{
    #region Injected Services

    private readonly IPdfSettingRestService pdfSettingRestService;

    #endregion

    #region Private Fields

    /// <summary>
    /// The replay buffer holds one value, so a new subscriber gets only the latest list. It gets
    /// nothing until LoadSettings has run once.
    /// </summary>
    private readonly ReplaySubject<List<PdfSettingModel>> pdfSettingsSubject = new(1);
    private readonly ReplaySubject<SettingCollection> adminSettings = new(1);
    /// <summary>
    /// Cache for GetValues; null means it was never fetched or was cleared by UpdateValues.
    /// </summary>
    private SettingCollection settings;

    #endregion

    public PdfSettingsUiService(IPdfSettingRestService pdfSettingRestService)
    {
        this.pdfSettingRestService = pdfSettingRestService;
    }

    #region Observables
    public IObservable<List<PdfSettingModel>> PdfSettings => pdfSettingsSubject.AsObservable();
    public IObservable<SettingCollection> AdminSettings => adminSettings.AsObservable();

    #endregion

    #region Public Methods

    public async Task LoadSettings()
    {
        // This local shadows the cache field, so loading the PDF list never fills the GetValues
        // cache.
        var settings = await this.pdfSettingRestService.GetAllAsync();
        this.pdfSettingsSubject.OnNext(settings);
    }

    public async Task UpdateReportTemplate(MultipartFormDataContent content, ReportTypeEnum.ReportType reportType)
    {
        // The enum is sent as its integer value.
        await this.pdfSettingRestService.UploadReportTemplate(content,(int)reportType);

        // Update list
        await this.LoadSettings();
    }
    public async Task SendActionNotifications()
    {
        await this.pdfSettingRestService.SendActionNotifications();
    }
    public async Task<SettingCollection> GetValues()
    {
        if (settings == null)
            settings = await pdfSettingRestService.GetSettings();

        return settings;
    }

    /// <summary>
    /// Update the settings with new values given
    /// </summary>
    /// <param name="updatedValues">The values to be updated</param>
    /// <returns></returns>
    public Task<SettingCollection> UpdateValues(IDictionary<string, string> updatedValues)
    {
        // The cache is cleared before the PUT, so even a failed save makes the next GetValues
        // refetch. The collection the PUT returns is handed to the caller but not stored back in
        // the cache.
        settings = null;
        return pdfSettingRestService.PutValues(updatedValues);
    }

    public async Task LoadAdminSettings()
    {
        // This local shadows the cache field, so admin settings are always fetched fresh and never
        // fill or read that cache.
        var settings = await this.pdfSettingRestService.GetSettings();
        this.adminSettings.OnNext(settings);
    }

    #endregion
}
