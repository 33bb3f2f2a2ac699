/*
 * Declares a UI service that holds categorised root maps and the current tab as observables.
 * LoadRootMaps returns no data, so its result can reach callers only through members such as
 * CategorisedRootMaps, and LoadCurrentTab takes the tab synchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Common.Enums;
using Comet.Model.Models.RootMap;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.Services.Interfaces
{
    public interface ICometLiteRootMapUiService: IUiService
    {
        public IObservable<List<List<RootMapCategoryDisplayModel>>> CategorisedRootMaps { get; }
        
        public IObservable<CometTabIndexEnum.CometTabIndex> CurrentTab { get; }

        public Task LoadRootMaps(Guid investigationId);
        
        public void LoadCurrentTab(CometTabIndexEnum.CometTabIndex tab);

    }
}
