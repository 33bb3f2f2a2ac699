/*
 * RemoveCometFactor is 0, so a default value of this enum means RemoveCometFactor, not Start.
 */
namespace Comet.Application.Investigation.CometFactorEventModal
{
    public enum CometFactorEventModalState
    {
        RemoveCometFactor = 0,
        Start = 1,
        InProgress = 2,
        Finished = 3
    }
}
