using Comet.Common.Enums.CometTabIndexEnum;
using Comet.Model.Models.RootMap;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.Services.Interfaces;

/// <summary>
/// Root Map Service
/// </summary>
public interface ICometLiteRootMapUiService : IUiService
{
    /// <summary>
    /// Observe CategorisedRootMaps
    /// </summary>
    IObservable<List<List<RootMapCategoryDisplayModel>>> CategorisedRootMaps { get; }

    /// <summary>
    /// Observe The Current Tab
    /// </summary>
    IObservable<CometTabIndex> CurrentTab { get; }

    /// <summary>
    /// Publishes the tab to CurrentTab subscribers. Only the latest tab is replayed to subscribers
    /// that join later.
    /// </summary>
    void LoadCurrentTab(CometTabIndex tab);

    /// <summary>
    /// Load CategorisedRootCauses
    /// </summary>
    /// <param name="investigationId"></param>
    Task LoadRootMaps(Guid investigationId);
}
