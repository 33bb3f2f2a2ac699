using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    /// <summary>
    /// Base of the REST client interfaces: their classes are registered transient.
    /// </summary>
    public interface IRestServiceBase : ITransientService
    {
    }
}
