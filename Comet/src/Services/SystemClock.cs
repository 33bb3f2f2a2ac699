using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services
{
    public class SystemClock : ISystemClock, ITransientService
    {
        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;

        /// <summary>
        /// Times from the API are in UTC; an unspecified kind is taken as UTC too.
        /// </summary>
        public DateTime ToLocalTime(DateTime dateTime)
        {
            return DateTime.SpecifyKind(dateTime, dateTime.Kind == DateTimeKind.Unspecified ? DateTimeKind.Utc : dateTime.Kind).ToLocalTime();
        }
    }
}
