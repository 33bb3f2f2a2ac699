/*
 * Declares one call that lists the available extension investigations for a given investigation
 * id.
 */
using Comet.Model.ExtensionInvestigation;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    public interface IExtensionInvestigationRestService : ITransientService
    {
        Task<List<ExtensionInvestigationModel>> GetAllAvailableAsync(Guid investigationId);
    }
}
