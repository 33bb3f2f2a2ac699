/*
 * Gives the current local and UTC time and converts times to local.
 */
namespace Comet.Services.Interface
{
    public interface ISystemClock
    {
        DateTime Now { get; }
        DateTime UtcNow { get; }
        DateTime ToLocalTime(DateTime dateTime);
    }
}
