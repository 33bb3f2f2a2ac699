/*
 * Passes an investigation id straight to the root map REST service and returns its nested lists of
 * category display models unchanged, adding no caching, error handling or transformation of its
 * own.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Models.RootMap;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Services;

public class InvestigationRootMapUiService : IInvestigationRootMapUiService, IUiService
{
    private readonly IRootMapRestService rootMapRestService;

    public InvestigationRootMapUiService(IRootMapRestService rootMapRestService)
    {
        this.rootMapRestService = rootMapRestService;
    }

    public async Task<List<List<RootMapCategoryDisplayModel>>> GetCategorisedRootMaps(Guid investigationId)
    {
        return await rootMapRestService.GetRootMapsList(investigationId);
    }
}
