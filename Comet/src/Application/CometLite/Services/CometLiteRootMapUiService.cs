/*
 * Caches the latest categorised root map list and the current tab for observers. Each is held in a
 * replay subject of size one, so a late subscriber gets the most recent value at once.
 * LoadRootMaps fetches the list for an investigation and publishes it, while LoadCurrentTab
 * publishes a tab directly.
 */
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Common.Enums.CometTabIndexEnum;
using Comet.Model.Models.RootMap;
using Comet.RestServices.Interfaces;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Application.CometLite.Services;

public class CometLiteRootMapUiService : ICometLiteRootMapUiService
{
    #region Fields

    private readonly IRootMapRestService rootMapRestService;
    private readonly ReplaySubject<List<List<RootMapCategoryDisplayModel>>> categorisedRootMapsSubject = new ReplaySubject<List<List<RootMapCategoryDisplayModel>>>(1);
    private readonly ReplaySubject<CometTabIndex> currentTabSubject = new ReplaySubject<CometTabIndex>(1);

    #endregion

    #region Constructors

    public CometLiteRootMapUiService(IRootMapRestService rootMapRestService)
    {
        this.rootMapRestService = rootMapRestService;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Observe CategorisedRootMaps
    /// </summary>
    public IObservable<List<List<RootMapCategoryDisplayModel>>> CategorisedRootMaps => categorisedRootMapsSubject.AsObservable();

    public IObservable<CometTabIndex> CurrentTab => currentTabSubject.AsObservable();

    #endregion

    #region Public

    public void LoadCurrentTab(CometTabIndex tab)
    {
        currentTabSubject.OnNext(tab);
    }

    /// <summary>
    /// Load CategorisedRootCauses
    /// </summary>
    /// <param name="investigationId"></param>
    public async Task LoadRootMaps(Guid investigationId)
    {
        // The REST result is published as returned, replacing the cached list once the await
        // completes.
        categorisedRootMapsSubject.OnNext(await rootMapRestService.GetRootMapsList(investigationId));
    }

    #endregion
}
