namespace Comet.Shared.Abstractions
{
    /// <summary>
    /// Marker: AddCometApplication registers the class for each of its interfaces, transient.
    /// </summary>
    public interface ITransientService
    {
    }
}
