/*
 * Asynchronous contract for the root maps of an investigation, returned either as a flat list or
 * as nested lists of category display models.
 */
using Comet.Model.RootMap;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Comet.RestServices.Interfaces
{
    public interface IRootMapRestService : ITransientService
    {
        Task<List<RootMapModel>> GetAllAsync(Guid investigationId);
        Task<List<List<Model.Models.RootMap.RootMapCategoryDisplayModel>>> GetRootMapsList(Guid investigationId);
    }
}
