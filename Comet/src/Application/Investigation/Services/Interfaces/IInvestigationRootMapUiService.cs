/*
 * Declares one async look-up that returns an investigation's root maps as nested lists of
 * RootMapCategoryDisplayModel, handed back directly rather than through an observable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Models.RootMap;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Services.Interfaces
{
    public interface IInvestigationRootMapUiService : IUiService
    {
        Task<List<List<RootMapCategoryDisplayModel>>> GetCategorisedRootMaps(Guid investigationId);
    }
}
