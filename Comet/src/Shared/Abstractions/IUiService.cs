namespace Comet.Shared.Abstractions
{
    /// <summary>
    /// Marker for the UI state services: AddCometApplication registers the class for each of its
    /// interfaces, scoped, so the pages of one app share their state.
    /// </summary>
    public interface IUiService
    {
    }
}
