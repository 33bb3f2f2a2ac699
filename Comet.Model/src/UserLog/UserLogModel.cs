/*
 * Records one user event with its user, type and time.
 */
using System;

namespace Comet.Model.UserLog
{
    public class UserLogModel
    {
        public Guid UserLogId { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public DateTime Created { get; set; }
        /// <summary>
        /// Formats Created as day, abbreviated month and four-digit year, then 24-hour hours and
        /// minutes, using the current culture.
        /// </summary>
        public string DateString { get { return Created.ToString("dd-MMM-yyyy HH:mm"); } }
        public string Type { get; set; }
    }
}
