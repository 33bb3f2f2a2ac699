namespace Comet.Shared.Abstractions
{
    /// <summary>
    /// Marker: AddCometApplication registers the class for each of its interfaces, scoped.
    /// </summary>
    public interface IScopedService
    {
    }
}
