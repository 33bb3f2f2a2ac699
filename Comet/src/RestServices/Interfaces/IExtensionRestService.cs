/*
 * Declares a single call that lists all extensions.
 */
using Comet.Model.Extension;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    public interface IExtensionRestService : ITransientService
    {
        Task<List<ExtensionModel>> GetAllAsync();
    }
}
